using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.Integration.Driver.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Objects
{
    /// <summary>
    /// Recognises changes of the tray system (containers, trays, slots) among the machine object
    /// changes.
    /// </summary>
    internal static class TrayConfiguration
    {
        /// <summary>
        /// The capability of a container of trays.
        /// </summary>
        internal const string ContainerCapability = "IContainer";

        /// <summary>
        /// The capability of a tray.
        /// </summary>
        internal const string TrayCapability = "ITray";

        /// <summary>
        /// The capability of a slot of a container.
        /// </summary>
        internal const string SlotCapability = "ISlot";

        /// <summary>
        /// Looks at a machine object change before the module cache does. For a container, tray
        /// or slot object it describes the change in <paramref name="trayEvent"/>: the object's
        /// name as container name, its "SlotIndex" parameter (0 if absent) as slot index, the
        /// affected part and, for a tray, a <see cref="TrayModule"/> of the object; for any other
        /// object <paramref name="trayEvent"/> is null.
        /// </summary>
        /// <param name="e">The change.</param>
        /// <param name="trayEvent">The tray system change, or null.</param>
        /// <returns>true: the change is passed on.</returns>
        internal static bool HandleMachineObjectChanged(MachineObjectEventArgs e, out TraySystemChangeEventArgs trayEvent)
        {
            trayEvent = null;

            var machineObject = e.ModifiedMachineObject;
            var description = machineObject == null ? null : machineObject.MachineObjectDescription;
            if (description == null)
            {
                return true;
            }

            ITray tray = null;
            TraySystemAffectedPart part;
            if (description.HasCapability(TrayCapability))
            {
                part = TraySystemAffectedPart.Tray;
                tray = new TrayModule(machineObject, null);
            }
            else if (description.HasCapability(SlotCapability))
            {
                part = TraySystemAffectedPart.Slot;
            }
            else if (description.HasCapability(ContainerCapability))
            {
                part = TraySystemAffectedPart.Container;
            }
            else
            {
                return true;
            }

            object slotIndex = null;
            if (machineObject.Parameters != null)
            {
                machineObject.Parameters.TryGetValue("SlotIndex", out slotIndex);
            }

            trayEvent = new TraySystemChangeEventArgs(e.ChangedType, part)
            {
                ContainerName = machineObject.Name,
                Tray = tray,
                SlotIndex = slotIndex is int ? (int)slotIndex : 0,
            };
            return true;
        }
    }
}

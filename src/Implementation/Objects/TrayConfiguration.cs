using Telbezo.Palplus.Base;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.Integration.Driver.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Objects
{
    /// <summary>
    /// Recognises changes of the tray system (containers, trays, slots) among the machine object
    /// changes, and keeps the trays of a module cache up to date.
    /// </summary>
    internal class TrayConfiguration
    {
        private const string ContainerCapability = "IContainer";

        private const string TrayCapability = "ITray";

        private const string SlotCapability = "ISlot";

        private readonly ModuleManager moduleManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="TrayConfiguration"/> class.
        /// </summary>
        /// <param name="moduleManager">The module cache the trays are kept in.</param>
        internal TrayConfiguration(ModuleManager moduleManager)
        {
            this.moduleManager = moduleManager;
        }

        /// <summary>
        /// Looks at a machine object change. For a container, tray or slot object it describes the
        /// change in <paramref name="trayEvent"/>: the container (the object itself, else its nearest
        /// cached ancestor with capability IContainer), the object's "SlotIndex" parameter (0 if
        /// absent) as slot index and the affected part; a tray is created, refreshed or deleted in the
        /// module cache here and handed on as the cached module. For any other object
        /// <paramref name="trayEvent"/> is null.
        /// </summary>
        /// <param name="e">The change.</param>
        /// <param name="trayEvent">The tray system change, or null.</param>
        /// <returns>true: the change is passed on.</returns>
        internal bool HandleMachineObjectChanged(MachineObjectEventArgs e, out TraySystemChangeEventArgs trayEvent)
        {
            trayEvent = null;

            var machineObject = e.ModifiedMachineObject;
            var description = machineObject == null ? null : machineObject.MachineObjectDescription;
            if (description == null)
            {
                return true;
            }

            TraySystemAffectedPart part;
            if (description.HasCapability(TrayCapability))
            {
                part = TraySystemAffectedPart.Tray;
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

            string containerName = machineObject.Name;
            if (part != TraySystemAffectedPart.Container)
            {
                IModule container = moduleManager.GetCachedModule(machineObject.ParentId);
                while (container != null && (container.Definition == null || !container.Definition.HasCapability(ContainerCapability)))
                {
                    container = container.ParentObject;
                }
                containerName = container == null ? null : container.Name;
            }

            Module tray = null;
            if (part == TraySystemAffectedPart.Tray)
            {
                if (e.ChangedType == MachineObjectChangedType.Deleted)
                {
                    moduleManager.DeleteModule(machineObject, out tray);
                }
                else
                {
                    tray = moduleManager.UpdateModule(machineObject);
                }
            }

            object slotIndex = null;
            if (machineObject.Parameters != null)
            {
                machineObject.Parameters.TryGetValue("SlotIndex", out slotIndex);
            }

            trayEvent = new TraySystemChangeEventArgs(e.ChangedType, part)
            {
                ContainerName = containerName,
                Tray = tray as ITray,
                SlotIndex = slotIndex is int ? (int)slotIndex : 0,
            };
            return true;
        }
    }
}

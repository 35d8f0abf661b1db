using System;
using System.Text;
using Telbezo.Palplus.Integration.Driver.Modules;
using BaseInterfaces = Telbezo.Palplus.Base;


namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Enumerates the part of a tray system that caused the <see cref="TraySystemChangeEventArgs"/>.
    /// </summary>
    public enum TraySystemAffectedPart
    {
        /// <summary>
        /// Zero default; with None, Location is an empty string.
        /// </summary>
        None = 0,
        /// <summary>
        /// The information affects an entire container.
        /// </summary>
        Container = 1,
        /// <summary>
        /// The information affects an tray in the container.
        /// </summary>
        Tray = 2,
        /// <summary>
        /// The information affects an slot in an tray in the container.
        /// </summary>
        Slot = 3,
        /// <summary>
        /// Part of the more than one tray system was affected.
        /// </summary>
        System = int.MaxValue,
    }

    /// <summary>
    /// Describes a change in a tray system. AffectedPart tells whether ContainerName, SlotIndex and
    /// Tray refer to a container, tray, slot or the whole system.
    /// </summary>
    public class TraySystemChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Public default: a modification affecting the whole system.
        /// </summary>
        public TraySystemChangeEventArgs ()
        {
            this.ChangeType = ModuleDataChangeType.Modified;
            this.AffectedPart = TraySystemAffectedPart.System;
        }

        /// <summary>
        /// Removed maps to Deleted; any change type not listed falls back to Modified.
        /// </summary>
        internal TraySystemChangeEventArgs (BaseInterfaces.MachineObjectChangedType palPlusChangeType, TraySystemAffectedPart affectedPart)
        {
            this.AffectedPart = affectedPart;

            switch (palPlusChangeType) {
                case BaseInterfaces.MachineObjectChangedType.Created:
                    this.ChangeType = ModuleDataChangeType.Created;
                    break;
                case BaseInterfaces.MachineObjectChangedType.Modified:
                    this.ChangeType = ModuleDataChangeType.Modified;
                    break;
                case BaseInterfaces.MachineObjectChangedType.Removed:
                    this.ChangeType = ModuleDataChangeType.Deleted;
                    break;
                default:
                    this.ChangeType = ModuleDataChangeType.Modified;
                    break;
            }
        }


        public string ContainerName { get; internal set; }

        /// <summary>
        /// Built on each read. Tray appends ":Slot" and the slot index, e.g. container "C1" with
        /// SlotIndex 3 gives "C1:Slot3"; other parts except None give the container name alone.
        /// </summary>
        public string Location {
            get {
                if (this.AffectedPart == TraySystemAffectedPart.None)
                    return string.Empty;
                var sb = new StringBuilder ();
                sb.Append (this.ContainerName);
                if (this.AffectedPart == TraySystemAffectedPart.Tray) {
                    sb.Append (":Slot");
                    sb.Append (this.SlotIndex);
                }
                return sb.ToString ();
            }
        }

        public int SlotIndex { get; internal set; }

        public ITray Tray { get; internal set; }

        public ModuleDataChangeType ChangeType { get; internal set; }

        public TraySystemAffectedPart AffectedPart { get; internal set; }


        public override string ToString ()
        {
            return string.Format ("<TraySystem_{0} [{1}] {2}>", this.AffectedPart, this.Location, this.Tray);
        }
    }
}

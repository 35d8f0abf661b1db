/*
 * Defines the kinds of module data change and the event data that reports one, with the module,
 * the changed parameter and its old and new values. Platform change kinds enter through the
 * internal constructor and are translated; the remaining properties are set afterwards through
 * internal setters.
 */
using System;
using System.Text;
using BaseInterfaces = Telbezo.Palplus.Base;


namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// None is the enum's default value, but neither constructor below assigns it.
    /// </summary>
    public enum ModuleDataChangeType
    {
        None = 0,
        Created = 1,
        Modified = 2,
        Deleted = 3,
    }

    public class ModuleDataUpdateEventArgs : EventArgs
    {
        public ModuleDataUpdateEventArgs ()
        {
            this.ChangeType = ModuleDataChangeType.Modified;
        }

        /// <summary>
        /// Removed becomes Deleted, Created and Modified keep their names, and any unlisted
        /// platform value is reported as Modified.
        /// </summary>
        internal ModuleDataUpdateEventArgs (BaseInterfaces.MachineObjectChangedType palPlusChangeType)
        {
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


        public Guid ObjectId { get; internal set; }

        public IModule Module { get; internal set; }

        public ModuleDataChangeType ChangeType { get; internal set; }

        public string ParameterName { get; internal set; }

        public object OldValue { get; internal set; }

        public object NewValue { get; internal set; }

        public override string ToString ()
        {
            var sb = new StringBuilder ();
            // For Created on module Pump, parameter Rate, new value 3, this yields <Created
            // Pump.Rate=3>; a null module leaves the name empty.
            var moduleName = (this.Module != null) ? this.Module.Name : string.Empty;
            sb.AppendFormat ("<{0} {1}.{2}={3}>", this.ChangeType, moduleName, this.ParameterName, this.NewValue);
            return sb.ToString ();
        }
    }
}

/*
 * Describes a change to one module's data for event handlers: the module, its description, the
 * changed parameter and its old and new values. The internal constructor translates the platform's
 * change kind, and the other properties are filled afterwards by this assembly through their
 * internal setters.
 */
using System;
using System.Text;
using Telbezo.Palplus.PalPlusApi;
using BaseInterfaces = Telbezo.Palplus.Base;


namespace Telbezo.Palplus.Integration.Driver
{
    public class ModuleDataToolStatusUpdateEventArgs : EventArgs
    {
        public ModuleDataToolStatusUpdateEventArgs ()
        {
            this.ChangeType = ModuleDataChangeType.Modified;
        }

        /// <summary>
        /// Created and Modified keep their names and Removed becomes Deleted; any other value falls
        /// to Modified, so neither constructor ever yields None.
        /// </summary>
        internal ModuleDataToolStatusUpdateEventArgs (BaseInterfaces.MachineObjectChangedType palPlusChangeType)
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

        public IMachineObjectDescriptionData ModuleDescription { get; internal set; }

        public string ParameterName { get; internal set; }

        public object OldValue { get; internal set; }

        public object NewValue { get; internal set; }

        public override string ToString ()
        {
            var sb = new StringBuilder ();
            // A null module prints as an empty name; for example a Deleted change with no module,
            // parameter Speed and a null NewValue gives <Deleted .Speed=>.
            var moduleName = (this.Module != null) ? this.Module.Name : string.Empty;
            sb.AppendFormat ("<{0} {1}.{2}={3}>", this.ChangeType, moduleName, this.ParameterName, this.NewValue);
            return sb.ToString ();
        }
    }
}

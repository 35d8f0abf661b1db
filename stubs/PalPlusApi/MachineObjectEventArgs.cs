// Stand-in for the robot maker's platform: the event data of a machine object change.
using System;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Event data of a machine object change.
    /// </summary>
    public class MachineObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public MachineObjectEventArgs(IMachineObjectData modifiedMachineObject, MachineObjectChangedType changedType)
        {
            ModifiedMachineObject = modifiedMachineObject;
            ChangedType = changedType;
        }

        /// <summary>The object as it is after the change (before it, for a removal).</summary>
        public IMachineObjectData ModifiedMachineObject { get; }

        /// <summary>The kind of change.</summary>
        public MachineObjectChangedType ChangedType { get; }
    }
}

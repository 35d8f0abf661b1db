// Stand-in for the robot maker's platform: the event data of a machine object change.
using System;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    public class MachineObjectEventArgs : EventArgs
    {
        public MachineObjectEventArgs(IMachineObjectData modifiedMachineObject, MachineObjectChangedType changedType)
        {
            ModifiedMachineObject = modifiedMachineObject;
            ChangedType = changedType;
        }

        public IMachineObjectData ModifiedMachineObject { get; }

        public MachineObjectChangedType ChangedType { get; }
    }
}

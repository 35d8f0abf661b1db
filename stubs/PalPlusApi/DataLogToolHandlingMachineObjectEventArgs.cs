// Stand-in for the robot maker's platform: the event data of a data log about tool handling.
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    public class DataLogToolHandlingMachineObjectEventArgs : DataLogMachineObjectEventArgs
    {
        public DataLogToolHandlingMachineObjectEventArgs(IMachineObjectData modifiedMachineObject, MachineObjectChangedType changedType,
                                                         string parameterName, object value, SubscriptionTopics topic,
                                                         IMachineObjectData child, ToolHandlingTypes toolHandling)
            : base(modifiedMachineObject, changedType, parameterName, value, topic)
        {
            Child = child;
            ToolHandling = toolHandling;
        }

        public IMachineObjectData Child { get; }

        public ToolHandlingTypes ToolHandling { get; }
    }
}

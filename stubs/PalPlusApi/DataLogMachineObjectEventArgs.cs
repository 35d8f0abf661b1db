// Stand-in for the robot maker's platform: the event data of a data log about a machine object.
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    public class DataLogMachineObjectEventArgs : MachineObjectEventArgs
    {
        public DataLogMachineObjectEventArgs(IMachineObjectData modifiedMachineObject, MachineObjectChangedType changedType,
                                             string parameterName, object value, SubscriptionTopics topic)
            : base(modifiedMachineObject, changedType)
        {
            ParameterName = parameterName;
            Value = value;
            Topic = topic;
        }

        public string ParameterName { get; }

        public object Value { get; }

        public SubscriptionTopics Topic { get; }
    }
}

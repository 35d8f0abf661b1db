// Stand-in for the robot maker's platform: the event data of a data log about a machine object.
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Event data of a data log: a parameter of a machine object got a new value.
    /// </summary>
    public class DataLogMachineObjectEventArgs : MachineObjectEventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DataLogMachineObjectEventArgs(IMachineObjectData modifiedMachineObject, MachineObjectChangedType changedType,
                                             string parameterName, object value, SubscriptionTopics topic)
            : base(modifiedMachineObject, changedType)
        {
            ParameterName = parameterName;
            Value = value;
            Topic = topic;
        }

        /// <summary>The name of the changed parameter.</summary>
        public string ParameterName { get; }

        /// <summary>The new value.</summary>
        public object Value { get; }

        /// <summary>The topic of the data log.</summary>
        public SubscriptionTopics Topic { get; }
    }
}

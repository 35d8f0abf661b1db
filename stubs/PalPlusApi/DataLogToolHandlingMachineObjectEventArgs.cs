// Stand-in for the robot maker's platform: the event data of a data log about tool handling.
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Event data of a tool handling data log: a tool was parked or attached.
    /// </summary>
    public class DataLogToolHandlingMachineObjectEventArgs : DataLogMachineObjectEventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DataLogToolHandlingMachineObjectEventArgs(IMachineObjectData modifiedMachineObject, MachineObjectChangedType changedType,
                                                         string parameterName, object value, SubscriptionTopics topic,
                                                         IMachineObjectData child, ToolHandlingTypes toolHandling)
            : base(modifiedMachineObject, changedType, parameterName, value, topic)
        {
            Child = child;
            ToolHandling = toolHandling;
        }

        /// <summary>The moved tool (child object), if any.</summary>
        public IMachineObjectData Child { get; }

        /// <summary>What happened to the tool.</summary>
        public ToolHandlingTypes ToolHandling { get; }
    }
}

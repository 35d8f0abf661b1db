// Stand-in for the robot maker's platform: one data logging packet of the robot.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// One data logging packet: a value of a machine object at a time.
    /// </summary>
    public class DataLoggingPacket
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DataLoggingPacket(Guid objectId, DateTime timeStamp, string name, SubscriptionTopics topic, object data)
        {
            ObjectId = objectId;
            TimeStamp = timeStamp;
            Name = name;
            Topic = topic;
            Data = data;
        }

        /// <summary>The id of the object the packet is about.</summary>
        public Guid ObjectId { get; }

        /// <summary>When the value was logged.</summary>
        public DateTime TimeStamp { get; }

        /// <summary>The name of the logged value (e.g. the parameter name).</summary>
        public string Name { get; }

        /// <summary>The topic of the packet.</summary>
        public SubscriptionTopics Topic { get; }

        /// <summary>The logged value (a bool for signals).</summary>
        public object Data { get; }
    }
}

// Stand-in for the robot maker's platform: one data logging packet of the robot.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    public class DataLoggingPacket
    {
        public DataLoggingPacket(Guid objectId, DateTime timeStamp, string name, SubscriptionTopics topic, object data)
        {
            ObjectId = objectId;
            TimeStamp = timeStamp;
            Name = name;
            Topic = topic;
            Data = data;
        }

        public Guid ObjectId { get; }

        public DateTime TimeStamp { get; }

        public string Name { get; }

        public SubscriptionTopics Topic { get; }

        public object Data { get; }
    }
}

// Stand-in for the robot maker's platform: a data logging subscription.
namespace Telbezo.Palplus.PalPlusApi
{
    public class StatusSubscriptionData
    {
        public StatusSubscriptionData(DataLoggerEndpoint endpoint, SubscriptionTopics topics)
        {
            Endpoint = endpoint;
            Topics = topics;
        }

        internal DataLoggerEndpoint Endpoint { get; }

        internal SubscriptionTopics Topics { get; }
    }
}

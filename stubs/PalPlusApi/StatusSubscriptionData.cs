// Stand-in for the robot maker's platform: a data logging subscription.
namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// A data logging subscription: the endpoint and the topics it wants.
    /// </summary>
    public class StatusSubscriptionData
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public StatusSubscriptionData(DataLoggerEndpoint endpoint, SubscriptionTopics topics)
        {
            Endpoint = endpoint;
            Topics = topics;
        }

        /// <summary>Where the packets go.</summary>
        internal DataLoggerEndpoint Endpoint { get; }

        /// <summary>The wanted topics.</summary>
        internal SubscriptionTopics Topics { get; }
    }
}

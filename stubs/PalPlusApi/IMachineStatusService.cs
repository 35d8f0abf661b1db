// Stand-in for the robot maker's platform: subscriptions to the robot's data logs.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Manages the data logging subscriptions of the clients.
    /// </summary>
    public interface IMachineStatusService
    {
        /// <summary>
        /// Subscribes to data logging packets; returns the subscription id (negative when refused).
        /// </summary>
        int AddDataLoggingSubscription(Guid clientId, StatusSubscriptionData subscription);

        /// <summary>
        /// Ends a subscription.
        /// </summary>
        void RemoveDataLoggingSubscription(int subscriptionId);
    }
}

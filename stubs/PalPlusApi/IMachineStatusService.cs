// Stand-in for the robot maker's platform: subscriptions to the robot's data logs.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    public interface IMachineStatusService
    {
        int AddDataLoggingSubscription(Guid clientId, StatusSubscriptionData subscription);

        void RemoveDataLoggingSubscription(int subscriptionId);
    }
}

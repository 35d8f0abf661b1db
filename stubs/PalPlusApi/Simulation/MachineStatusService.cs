// Stand-in for the robot maker's platform: the data logging subscriptions on the in-memory robot.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class MachineStatusService : IMachineStatusService
    {
        private readonly Dictionary<int, StatusSubscriptionData> subscriptions = new Dictionary<int, StatusSubscriptionData>();
        private int lastId;

        internal MachineStatusService(Machine machine, bool enableNotifications)
        {
            if (enableNotifications)
            {
                machine.PacketLogged += (sender, packet) => Deliver(packet);
            }
        }

        public int AddDataLoggingSubscription(Guid clientId, StatusSubscriptionData subscription)
        {
            if (subscription == null)
            {
                throw new ArgumentNullException("subscription");
            }
            lock (subscriptions)
            {
                subscriptions[++lastId] = subscription;
                return lastId;
            }
        }

        public void RemoveDataLoggingSubscription(int subscriptionId)
        {
            lock (subscriptions)
            {
                subscriptions.Remove(subscriptionId);
            }
        }

        private void Deliver(DataLoggingPacket packet)
        {
            List<StatusSubscriptionData> receivers;
            lock (subscriptions)
            {
                receivers = subscriptions.Values.Where(s => (s.Topics & packet.Topic) != 0).ToList();
            }
            foreach (var subscription in receivers)
            {
                subscription.Endpoint.Deliver(packet);
            }
        }
    }
}

// Stand-in for the robot maker's platform: creates the service factories of a robot.
using System;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.PalPlusApi.Simulation;

namespace Telbezo.Palplus.PalPlusApi
{
    public static class PalPlusMachineServiceFactory
    {
        public static IServiceFactory CreateRemote(TransportProtocol protocol, Guid clientId)
        {
            return new MachineServiceFactory(new Machine(), clientId, false, null, true);
        }

        public static IServiceFactory CreateRemote(TransportProtocol protocol)
        {
            return CreateRemote(protocol, Guid.NewGuid());
        }

        public static IServiceFactory CreateSimulatedRemoteOffline(TimeSpan? activityExecutionSimulationDelayTime, bool enableSimulatedNotificationUpdates)
        {
            return new MachineServiceFactory(new Machine(), Guid.NewGuid(), true, activityExecutionSimulationDelayTime, enableSimulatedNotificationUpdates);
        }
    }
}

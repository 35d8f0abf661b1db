// Stand-in for the robot maker's platform: creates the service factories of a robot.
using System;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.PalPlusApi.Simulation;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Creates service factories for a remote robot or for a simulated one.
    /// </summary>
    public static class PalPlusMachineServiceFactory
    {
        /// <summary>
        /// Creates the services for a remote robot; the client keeps the given id.
        /// </summary>
        public static IServiceFactory CreateRemote(TransportProtocol protocol, Guid clientId)
        {
            return new MachineServiceFactory(new Machine(), clientId, false, null, true);
        }

        /// <summary>
        /// Creates the services for a remote robot with a new client id.
        /// </summary>
        public static IServiceFactory CreateRemote(TransportProtocol protocol)
        {
            return CreateRemote(protocol, Guid.NewGuid());
        }

        /// <summary>
        /// Creates the services for a new simulated robot.
        /// </summary>
        /// <param name="activityExecutionSimulationDelayTime">Constant time an activity takes; null for none.</param>
        /// <param name="enableSimulatedNotificationUpdates">Whether data logs and signal packets reach the clients.</param>
        public static IServiceFactory CreateSimulatedRemoteOffline(TimeSpan? activityExecutionSimulationDelayTime, bool enableSimulatedNotificationUpdates)
        {
            return new MachineServiceFactory(new Machine(), Guid.NewGuid(), true, activityExecutionSimulationDelayTime, enableSimulatedNotificationUpdates);
        }
    }
}

// Stand-in for the robot maker's platform: the service factory of a robot's remote scheduler.
using System;
using System.Linq;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Simulation;

namespace Telbezo.Palplus.Scheduler.Remote
{
    /// <summary>
    /// Adds the robot's scheduler services to a remote service factory: a scheduler on the
    /// remote factory's machine.
    /// </summary>
    public class RemoteSchedulerServiceFactory : IServiceFactory
    {
        private readonly IServiceFactory remoteFactory;
        private readonly OfflineSchedulerService scheduler;

        /// <summary>
        /// Initializes a new instance over the remote factory (a factory of the stand-in's machine).
        /// </summary>
        public RemoteSchedulerServiceFactory(IServiceFactory remoteFactory)
        {
            this.remoteFactory = remoteFactory ?? throw new ArgumentNullException("remoteFactory");
            scheduler = new OfflineSchedulerService(remoteFactory.GetService<IMachineDataService>(),
                                                    remoteFactory.GetService<IMachineStatusService>(),
                                                    new SimulationService(((MachineServiceFactory)remoteFactory).Machine));
        }

        /// <inheritdoc/>
        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        /// <inheritdoc/>
        public object GetService(Type serviceType)
        {
            return typeof(OfflineSchedulerService).GetInterfaces().Contains(serviceType) ? scheduler : remoteFactory.GetService(serviceType);
        }
    }
}

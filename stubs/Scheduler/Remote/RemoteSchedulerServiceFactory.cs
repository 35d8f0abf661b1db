// Stand-in for the robot maker's platform: the service factory of a robot's remote scheduler.
using System;
using System.Linq;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Simulation;

namespace Telbezo.Palplus.Scheduler.Remote
{
    public class RemoteSchedulerServiceFactory : IServiceFactory
    {
        private readonly IServiceFactory remoteFactory;
        private readonly OfflineSchedulerService scheduler;

        public RemoteSchedulerServiceFactory(IServiceFactory remoteFactory)
        {
            this.remoteFactory = remoteFactory ?? throw new ArgumentNullException("remoteFactory");
            scheduler = new OfflineSchedulerService(remoteFactory.GetService<IMachineDataService>(),
                                                    remoteFactory.GetService<IMachineStatusService>(),
                                                    new SimulationService(((MachineServiceFactory)remoteFactory).Machine));
        }

        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        public object GetService(Type serviceType)
        {
            return typeof(OfflineSchedulerService).GetInterfaces().Contains(serviceType) ? scheduler : remoteFactory.GetService(serviceType);
        }
    }
}

// Stand-in for the robot maker's platform: the service factory over one in-memory robot.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class MachineServiceFactory : IServiceFactory
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        internal MachineServiceFactory(Machine machine, Guid clientId, bool simulated,
                                       TimeSpan? activityExecutionSimulationDelayTime, bool enableSimulatedNotificationUpdates)
        {
            Machine = machine;
            machine.ActivityExecutionSimulationDelayTime = activityExecutionSimulationDelayTime;
            var remote = new MachineRemoteService(machine, clientId, simulated);
            services[typeof(IMachineRemoteService)] = remote;
            services[typeof(IMachineDataService)] = new MachineDataService(machine);
            services[typeof(IMachineStatusService)] = new MachineStatusService(machine, enableSimulatedNotificationUpdates);
            services[typeof(IMachineControlService)] = new MachineControlService(machine, simulated ? null : remote);
            services[typeof(IMachineExecutionService)] = new MachineExecutionService();
            services[typeof(IMachineMaintenanceService)] = new MachineMaintenanceService(machine);
            services[typeof(IDataLogsToEventsMediator)] = new DataLogsToEventsMediator(machine, enableSimulatedNotificationUpdates);
            services[typeof(IMachineOfflineService)] = new MachineOfflineService(machine);
            if (simulated)
            {
                services[typeof(ISimulationService)] = new SimulationService(machine);
            }
        }

        internal Machine Machine { get; }

        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        public object GetService(Type serviceType)
        {
            services.TryGetValue(serviceType, out object service);
            return service;
        }
    }
}

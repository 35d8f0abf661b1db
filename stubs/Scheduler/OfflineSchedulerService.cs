// Stand-in for the robot maker's platform: the scheduler of a simulated robot.
using System;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Telbezo.Palplus.SampleLibrary;
using Telbezo.Palplus.Scheduler.Implementation.V2.Sequences;

namespace Telbezo.Palplus.Scheduler
{
    /// <summary>
    /// The scheduler of a simulated robot; one instance serves all four scheduler interfaces.
    /// </summary>
    public class OfflineSchedulerService : ISchedulerAdministrationService, ISampleCreationService, ISampleExecutionService, ISchedulerTestingService
    {
        private readonly IMachineDataService machineDataService;
        private readonly IMachineStatusService machineStatusService;
        private readonly ISimulationService simulationService;

        /// <summary>
        /// Initializes a new instance over the services of the simulated robot.
        /// </summary>
        public OfflineSchedulerService(IMachineDataService machineDataService, IMachineStatusService machineStatusService, ISimulationService simulationService)
        {
            this.machineDataService = machineDataService;
            this.machineStatusService = machineStatusService;
            this.simulationService = simulationService;
        }

        /// <inheritdoc/>
        public event EventHandler ScheduleUpdated;

        /// <inheritdoc/>
        public event EventHandler<ScheduleEventArgs> ScheduleExecutionEvent;

        /// <inheritdoc/>
        public event EventHandler<SampleStateChangedEventArgs> SampleStateChanged;

        /// <inheritdoc/>
        public object ReadEntireSchedule()
        {
            throw new NotImplementedException("Sample runs of the simulated scheduler come with a later issue.");
        }

        /// <inheritdoc/>
        public object GetSampleExecutionStatus()
        {
            throw new NotImplementedException("Sample runs of the simulated scheduler come with a later issue.");
        }
    }
}

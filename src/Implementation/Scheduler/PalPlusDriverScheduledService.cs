using System;
using Telbezo.Palplus.Integration.Driver.Scheduled;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.Scheduler;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Scheduler
{
    /// <summary>
    /// The driver's scheduler service: runs jobs through the robot's scheduler services.
    /// </summary>
    internal class PalPlusDriverScheduledService : ServiceBase, IPalPlusSchedulerService, IDisposable
    {
        private readonly ISchedulerAdministrationService adminService;
        private readonly ISampleCreationService creationService;
        private readonly ISampleExecutionService executionService;
        private readonly ISchedulerTestingService testingService;
        private readonly IMachineDataService machineDataService;
        private readonly IMachineControlService machineControlService;
        private readonly IMachineStatusService machineStatusService;

        /// <summary>
        /// Initializes a new instance of the <see cref="PalPlusDriverScheduledService" /> class.
        /// </summary>
        /// <param name="testingService">May be null: not every scheduler offers testing.</param>
        internal PalPlusDriverScheduledService(PalPlusDriver driver,
                                               IMachineRemoteService machineRemoteService,
                                               ISchedulerAdministrationService adminService,
                                               ISampleCreationService creationService,
                                               ISampleExecutionService executionService,
                                               ISchedulerTestingService testingService,
                                               IMachineDataService machineDataService,
                                               IMachineControlService machineControlService,
                                               IMachineStatusService machineStatusService)
            : base(driver, machineRemoteService)
        {
            this.adminService = adminService;
            this.creationService = creationService;
            this.executionService = executionService;
            this.testingService = testingService;
            this.machineDataService = machineDataService;
            this.machineControlService = machineControlService;
            this.machineStatusService = machineStatusService;
        }

        public event EventHandler<JobBatchEventArgs> JobBatchStarted;

        public event EventHandler<JobEventArgs> JobUpdated;

        public event EventHandler<JobBatchEventArgs> JobBatchCompleted;

        public event EventHandler<JobBatchTimingUpdatedEventArgs> JobBatchTimingUpdated;

        /// <summary>
        /// Gets whether this driver holds the scheduler lock. False until <see cref="Lock" /> is
        /// delivered.
        /// </summary>
        public bool IsLocked { get; private set; }

        /// <summary>
        /// Locks the robot's scheduler resource for the driver's client. Not delivered yet.
        /// </summary>
        public void Lock()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Releases the scheduler resource. Not delivered yet.
        /// </summary>
        public void Unlock()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Drops the event subscribers.
        /// </summary>
        public void Dispose()
        {
            JobBatchStarted = null;
            JobUpdated = null;
            JobBatchCompleted = null;
            JobBatchTimingUpdated = null;
        }
    }
}

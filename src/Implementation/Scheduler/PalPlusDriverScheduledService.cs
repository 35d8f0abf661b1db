using System;
using System.ServiceModel;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver.Exceptions;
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
        /// Gets whether this driver holds the scheduler lock.
        /// </summary>
        public bool IsLocked { get; private set; }

        /// <summary>
        /// Locks the robot's scheduler resource for the driver's client.
        /// </summary>
        /// <exception cref="DriverException">The driver is not connected.</exception>
        /// <exception cref="DriverResourceNotAvaiableException">Another client holds the resource.</exception>
        public void Lock()
        {
            CheckConnected();
            try
            {
                if (!machineControlService.LockResource(Driver.ClientId, RobotResources.Scheduler))
                {
                    throw new DriverResourceNotAvaiableException("The scheduler is locked by another client.");
                }
                IsLocked = true;
            }
            catch (PalException e)
            {
                throw RaiseDriverException("Unable to lock the scheduler", e);
            }
            catch (CommunicationException e)
            {
                throw RaiseDriverCommunicationError(e);
            }
        }

        /// <summary>
        /// Releases the scheduler resource.
        /// </summary>
        /// <exception cref="DriverException">The driver is not connected.</exception>
        public void Unlock()
        {
            CheckConnected();
            try
            {
                machineControlService.UnlockResource(Driver.ClientId, RobotResources.Scheduler);
                IsLocked = false;
            }
            catch (PalException e)
            {
                throw RaiseDriverException("Unable to unlock the scheduler", e);
            }
            catch (CommunicationException e)
            {
                throw RaiseDriverCommunicationError(e);
            }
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

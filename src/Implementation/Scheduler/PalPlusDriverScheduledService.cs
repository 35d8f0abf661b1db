/*
 * Turns parameter sets into robot samples, starts them as one batch and tracks each job by its
 * sample object until the robot reports it in a state other than Queued or Running. Execution
 * service events drive the rest of the flow. A state change updates the job, records its expected
 * end with the batch's processor and raises JobUpdated, then raises JobBatchCompleted once every
 * job of the batch reports HasCompleted. Schedule events become batch timing updates, and status
 * text is handed to the driver. Lock and Unlock hold the robot's scheduler resource for the
 * driver's client id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using System.ServiceModel;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.Integration.Driver.Scheduled;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.SampleLibrary;
using Telbezo.Palplus.Scheduler;
using Telbezo.Palplus.Scheduler.Implementation.V2.Sequences;
using DriverMethodDefinition = Telbezo.Palplus.Integration.Driver.Scheduler.MethodDefinition;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Scheduler
{
    /// <summary>
    /// The driver's scheduler service: runs jobs through the robot's scheduler services and
    /// follows the robot's sample states and status text.
    /// </summary>
    internal class PalPlusDriverScheduledService : ServiceBase, IPalPlusSchedulerService, IDisposable
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keyed by the sample instance built in RunJobs. The caller's thread and the execution
        /// service handlers both use it, so every access locks it.
        /// </summary>
        private readonly Dictionary<ISample, JobInfo> runningJobs = new Dictionary<ISample, JobInfo>();
        private readonly ISampleCreationService creationService;
        private readonly ISampleExecutionService executionService;
        private readonly IMachineControlService machineControlService;

        /// <summary>
        /// Initializes a new instance of the <see cref="PalPlusDriverScheduledService" /> class.
        /// </summary>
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
            this.creationService = creationService;
            this.executionService = executionService;
            this.machineControlService = machineControlService;
            // These subscriptions are undone in Dispose; the disconnect handler below is not.
            executionService.SampleStateChanged += OnSampleStateChanged;
            executionService.ScheduleExecutionEvent += OnScheduleExecutionEvent;
            executionService.StatusTextChanged += OnStatusTextChanged;
            driver.DisconnectDriver += (sender, e) => IsLocked = false;
        }

        public event EventHandler<JobBatchEventArgs> JobBatchStarted;

        public event EventHandler<JobEventArgs> JobUpdated;

        public event EventHandler<JobBatchEventArgs> JobBatchCompleted;

        public event EventHandler<JobBatchTimingUpdatedEventArgs> JobBatchTimingUpdated;

        public IList<IJobInfo> RunJobs(string methodName, IEnumerable<ParameterCollection> samples)
        {
            if (methodName == null)
            {
                throw new ArgumentNullException("methodName");
            }
            CheckConnected();
            var maintenanceService = Driver.PalPlusServices.GetService<IMachineMaintenanceService>();
            // The offset is local time minus robot time. For example, local 10:00:05 against robot
            // 10:00:00 gives 5 s, so a robot end of 10:01:00 is compared with local time minus 5
            // s. Without a maintenance service both sides read DateTime.Now, giving an offset of
            // about zero.
            var batch = new JobInfoBatch(new JobProcessor(DateTime.Now - (maintenanceService?.GetDateTime() ?? DateTime.Now)));
            var configuration = new MethodConfiguration(new DriverMethodDefinition(methodName, creationService));
            foreach (var parameters in samples)
            {
                // One configuration is reused for all samples, so Parameters is replaced before
                // each Build and each sample gets its own values. Each job also gets a fresh Guid
                // id.
                configuration.Parameters = parameters;
                var sample = configuration.Builder.Build(configuration.Parameters.ToPalPlusDictionaryValues());
                batch.Jobs.Add(new JobInfo(Guid.NewGuid().ToString(), sample, configuration.Parameters.SampleLocation, batch.Processor, batch));
            }
            // The count is checked after the loop, so an empty sequence throws before any job is
            // registered or started.
            if (batch.Jobs.Count == 0)
            {
                throw new ArgumentException("A batch needs at least one sample.", "samples");
            }
            // Jobs are registered before StartSamples. Otherwise a state event raised early for a
            // sample would find no job in FindJob and be ignored.
            lock (runningJobs)
            {
                batch.Jobs.ForEach(job => runningJobs[job.JobObject] = job);
            }
            logger.Info("Starting batch {0}: {1} jobs of {2}", batch.BatchId, batch.Jobs.Count, methodName);
            JobBatchStarted?.Invoke(this, new JobBatchEventArgs(batch));
            executionService.StartSamples(batch.Jobs.Select(job => job.JobObject).ToList());
            // Callers get a new list, so changing it does not touch the batch's own job list.
            return batch.Jobs.ToList<IJobInfo>();
        }

        /// <summary>
        /// Gets whether this driver holds the scheduler lock; a disconnect releases it, as the robot does.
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
                // A false result means another client holds the resource; IsLocked stays unchanged
                // in that case.
                if (!machineControlService.LockResource(Driver.ClientId, RobotResources.Scheduler))
                {
                    throw new DriverResourceNotAvaiableException("The scheduler is locked by another client.");
                }
                IsLocked = true;
            }
            catch (PalException e)
            {
                // Platform and communication failures are turned into driver exceptions by the
                // base class helpers and thrown here.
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

        private void OnSampleStateChanged(object sender, SampleStateChangedEventArgs e)
        {
            // Any state other than Queued or Running counts as finished. That event removes the
            // job from runningJobs but is still handled in full below. Later events for the same
            // sample are ignored.
            var job = FindJob(e.Sample, e.State != SampleState.Queued && e.State != SampleState.Running);
            if (job == null)
            {
                return;
            }
            var batch = (JobInfoBatch)job.Batch;
            job.ValidationError = e.ValidationError;
            job.SetExecutionLog(e.LogData);
            // The expected end is in the robot's clock. GetJobRemainingTime later converts it
            // using the batch's offset.
            batch.Processor.SetJobEnd(job.JobId, e.ExpectedEnd);
            // The state is mapped by name, so each SampleState name must exist in
            // PalPlusSampleState or Enum.Parse throws.
            job.JobState = (PalPlusSampleState)Enum.Parse(typeof(PalPlusSampleState), e.State.ToString());
            JobUpdated?.Invoke(this, new JobEventArgs(job));
            // All jobs of the batch are checked, not just this one. The batch completes on the
            // event that finishes its last outstanding job.
            if (batch.Jobs.All(j => j.HasCompleted))
            {
                logger.Info("Completed batch {0}", batch.BatchId);
                JobBatchCompleted?.Invoke(this, new JobBatchEventArgs(batch));
            }
        }

        private void OnScheduleExecutionEvent(object sender, ScheduleEventArgs e)
        {
            // Passing false means timing events never remove a job, so they are reported only
            // while the sample is tracked.
            var job = FindJob(e.Sample, false);
            if (job != null)
            {
                // The timing status carries the batch offset and the sequence end with empty job
                // timings, and no per-job timings are sent.
                var status = new BatchTimingStatus(((JobInfoBatch)job.Batch).Processor.PalOffset, e.SequenceEnd, new JobTimingStatus(), new JobTimingStatus());
                JobBatchTimingUpdated?.Invoke(this, new JobBatchTimingUpdatedEventArgs(status, new JobTimingStatus[0]));
            }
        }

        /// <summary>
        /// Returns the job even when it removes it, or null for a sample this service did not
        /// start.
        /// </summary>
        private JobInfo FindJob(ISample sample, bool finished)
        {
            lock (runningJobs)
            {
                JobInfo job;
                if (runningJobs.TryGetValue(sample, out job) && finished)
                {
                    runningJobs.Remove(sample);
                }
                return job;
            }
        }

        private void OnStatusTextChanged(object sender, EventArgs e)
        {
            // The text is read from the execution service when the event arrives, not taken from
            // the event arguments.
            Driver.SetStatusMessage(executionService.StatusText);
        }

        /// <summary>
        /// Stops following the robot and drops the event subscribers.
        /// </summary>
        public void Dispose()
        {
            executionService.SampleStateChanged -= OnSampleStateChanged;
            executionService.ScheduleExecutionEvent -= OnScheduleExecutionEvent;
            executionService.StatusTextChanged -= OnStatusTextChanged;
            // Nulling the events drops every subscriber, so no batch or job events reach callers
            // after disposal.
            JobBatchStarted = null;
            JobUpdated = null;
            JobBatchCompleted = null;
            JobBatchTimingUpdated = null;
        }
    }
}

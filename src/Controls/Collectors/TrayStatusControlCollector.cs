/*
 * Turns job progress from the scheduler service into per-position history entries for a tray
 * status view. Activate subscribes to the driver's status-message event and to the scheduler's
 * batch-started, job-updated and batch-completed events, and Deactivate removes all four. A job
 * update that does not affect a sequence flows through the Update overloads. The job's sample
 * location is taken, CreateHistoryUpdateEntry maps the job state to a vial state with result and
 * error text, and the entry is added under the location string. Completed batches are added under
 * their batch id, and status messages under "StatusMessageChanged".
 */
namespace Telbezo.Palplus.Integration.Driver.Controls.Collectors
{
    using Telbezo.Palplus.Integration.Controls.TrayControls.ViewModel;
    using Telbezo.Palplus.Integration.Driver.Entities;
    using Telbezo.Palplus.Integration.Driver.Exceptions;
    using Telbezo.Palplus.Integration.Driver.Scheduled;

    using NLog;

    using System.Linq;
    using System.Text;

    internal class TrayStatusControlCollector : ControlDataCollector
    {
        private readonly IPalPlusSchedulerService _schedulerService;

        internal TrayStatusControlCollector(IPalPlusDriver driver) : base(driver)
        {
            _schedulerService = driver.Services.GetSchedulerService();
        }

        public override void Activate()
        {
            base.Activate();

            Driver.StatusMessageChanged += Driver_StatusMessageChanged;
            _schedulerService.JobBatchStarted += _schedulerService_JobBatchStarted;
            _schedulerService.JobUpdated += schedulerService_JobUpdated;
            _schedulerService.JobBatchCompleted += _schedulerService_JobBatchCompleted;
        }

        private void Driver_StatusMessageChanged(object sender, StatusMessageEventArgs e)
        {
            Add("StatusMessageChanged", e.Message);
        }

        /// <summary>
        /// Subscribed and unsubscribed like the other handlers, but the start of a batch adds
        /// nothing.
        /// </summary>
        private void _schedulerService_JobBatchStarted(object sender, JobBatchEventArgs e)
        { }

        private void _schedulerService_JobBatchCompleted(object sender, JobBatchEventArgs e)
        {
            Add("JobBatchCompleted", e.Batch.BatchId);
        }

        public override void Deactivate()
        {
            Driver.StatusMessageChanged -= Driver_StatusMessageChanged;

            _schedulerService.JobBatchStarted -= _schedulerService_JobBatchStarted;
            _schedulerService.JobUpdated -= schedulerService_JobUpdated;
            _schedulerService.JobBatchCompleted -= _schedulerService_JobBatchCompleted;

            base.Deactivate();
        }

        private void schedulerService_JobUpdated(object sender, JobEventArgs e)
        {
            // Updates flagged as affecting a sequence are skipped, so only job-level changes reach
            // the tray.
            if (e.AffectsSequence)
                return;

            Update(e.JobInfo);
        }

        /// <summary>
        /// Every Update overload ends here, with the location string as the key of the added item.
        /// </summary>
        internal void Update(string location, SamplePositionHistory history)
        {
            Add(location, history);
        }

        internal void Update(ISamplePosition sample, SamplePositionHistory history)
        {
            Add(sample.Location, history);
        }

        internal void Update(ISamplePosition sample, IJobInfo jobUpdate)
        {
            var history = CreateHistoryUpdateEntry(jobUpdate);
            Update(sample, history);
        }

        /// <summary>
        /// A job without a sample location produces no item. Otherwise the call resolves to the
        /// overload taking a sample position and a job info, which builds the history entry.
        /// </summary>
        internal void Update(IJobInfo jobUpdate)
        {
            var location = jobUpdate.SampleLocation;
            if (location != null)
            {
                Update(location, jobUpdate);
            }
        }

        private static SamplePositionHistory CreateHistoryUpdateEntry(IJobInfo info)
        {
            // A job outside any batch gets an empty batch id rather than null.
            var batchId = "";
            if (info.Batch != null)
            {
                batchId = info.Batch.BatchId;
            }

            // Unknown and Created map to Inactive, Queued to Waiting and Running to Running.
            // Finished states are resolved below, and any other state returns null, which is still
            // passed on to Add.
            switch (info.JobState)
            {
                case PalPlusSampleState.Unknown:
                case PalPlusSampleState.Created:
                    return SamplePositionHistory.Create(VialStates.Inactive, batchId, info.JobId);
                case PalPlusSampleState.Queued:
                    return SamplePositionHistory.Create(VialStates.Waiting, batchId, info.JobId);
                case PalPlusSampleState.Running:
                    return SamplePositionHistory.Create(VialStates.Running, batchId, info.JobId);
                case PalPlusSampleState.Done:
                case PalPlusSampleState.Refused:
                case PalPlusSampleState.Aborted:
                    // Finished jobs start as Error; only a Done job whose result is not Failed
                    // becomes Success and gets its retrieved result text. For example, an Aborted
                    // job stays Error even when no errors are recorded.
                    var state = VialStates.Error;
                    StringBuilder resultText = new StringBuilder();
                    StringBuilder errorText = new StringBuilder();
                    // The error text gathers each runtime error on its own line, then any
                    // processing and validation messages, and it is passed on even for a
                    // successful job.
                    foreach (IDriverRuntimeError error in info.Errors)
                    {
                        errorText.AppendLine(error.ToString());
                    }
                    if (!string.IsNullOrEmpty(info.ProcessingError))
                    {
                        errorText.AppendFormat("Processing:{0}", info.ProcessingError);
                        state = VialStates.Error;
                    }
                    if (!string.IsNullOrEmpty(info.ValidationError))
                    {
                        errorText.AppendFormat("Validation:{0}", info.ValidationError);
                        state = VialStates.Error;
                    }
                    if (info.JobState == PalPlusSampleState.Done &&
                        info.JobResult != PalPlusSampleResult.Failed)
                    {
                        state = VialStates.Success;
                        resultText.Append(info.RetrieveResult());
                    }
                    // The execution log is attached to every finished job, whatever its final
                    // state.
                    return SamplePositionHistory.Create(state, batchId, info.JobId, resultText.ToString(), errorText.ToString(), info.GetExecutionLog());
                default:
                    return null;
            }
        }

        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}

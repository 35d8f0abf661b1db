// Stand-in for the robot maker's platform: one history entry of a sample position in the tray view.
namespace Telbezo.Palplus.Integration.Controls.TrayControls.ViewModel
{
    /// <summary>
    /// One history entry of a sample position: the vial state and the job that caused it.
    /// </summary>
    public class SamplePositionHistory
    {
        private SamplePositionHistory()
        {
        }

        /// <summary>The vial state.</summary>
        public VialStates State { get; private set; }

        /// <summary>The batch id.</summary>
        public string BatchId { get; private set; }

        /// <summary>The job id.</summary>
        public string JobId { get; private set; }

        /// <summary>The result text (finished jobs).</summary>
        public string ResultText { get; private set; }

        /// <summary>The error text (finished jobs).</summary>
        public string ErrorText { get; private set; }

        /// <summary>The execution log (finished jobs).</summary>
        public string ExecutionLog { get; private set; }

        /// <summary>
        /// Creates an entry without result.
        /// </summary>
        public static SamplePositionHistory Create(VialStates state, string batchId, string jobId)
        {
            return Create(state, batchId, jobId, null, null, null);
        }

        /// <summary>
        /// Creates an entry with result, error text and execution log.
        /// </summary>
        public static SamplePositionHistory Create(VialStates state, string batchId, string jobId, string resultText, string errorText, string executionLog)
        {
            return new SamplePositionHistory
            {
                State = state,
                BatchId = batchId,
                JobId = jobId,
                ResultText = resultText,
                ErrorText = errorText,
                ExecutionLog = executionLog
            };
        }
    }
}

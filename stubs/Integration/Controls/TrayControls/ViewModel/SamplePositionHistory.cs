// Stand-in for the robot maker's platform: one history entry of a sample position in the tray view.
namespace Telbezo.Palplus.Integration.Controls.TrayControls.ViewModel
{
    public class SamplePositionHistory
    {
        private SamplePositionHistory()
        {
        }

        public VialStates State { get; private set; }

        public string BatchId { get; private set; }

        public string JobId { get; private set; }

        public string ResultText { get; private set; }

        public string ErrorText { get; private set; }

        public string ExecutionLog { get; private set; }

        public static SamplePositionHistory Create(VialStates state, string batchId, string jobId)
        {
            return Create(state, batchId, jobId, null, null, null);
        }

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

// Stand-in for the robot maker's platform: the log of a sample execution.
using System.Collections.Generic;

namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// The log and result of a sample execution.
    /// </summary>
    public class ExecutionLogData : IExecutionLogData
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ExecutionLogData(string executionLog, object returnValue, IEnumerable<ExecutionError> errors, bool fakeInjectionPerformed)
        {
            ExecutionLog = executionLog;
            ReturnValue = returnValue;
            Errors = errors;
            FakeInjectionPerformed = fakeInjectionPerformed;
        }

        /// <inheritdoc/>
        public string ExecutionLog { get; }

        /// <inheritdoc/>
        public object ReturnValue { get; }

        /// <inheritdoc/>
        public IEnumerable<ExecutionError> Errors { get; }

        /// <inheritdoc/>
        public bool FakeInjectionPerformed { get; }
    }
}

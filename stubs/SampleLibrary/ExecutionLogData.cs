// Stand-in for the robot maker's platform: the log of a sample execution.
using System.Collections.Generic;

namespace Telbezo.Palplus.SampleLibrary
{
    public class ExecutionLogData : IExecutionLogData
    {
        public ExecutionLogData(string executionLog, object returnValue, IEnumerable<ExecutionError> errors, bool fakeInjectionPerformed)
        {
            ExecutionLog = executionLog;
            ReturnValue = returnValue;
            Errors = errors;
            FakeInjectionPerformed = fakeInjectionPerformed;
        }

        public string ExecutionLog { get; }

        public object ReturnValue { get; }

        public IEnumerable<ExecutionError> Errors { get; }

        public bool FakeInjectionPerformed { get; }
    }
}

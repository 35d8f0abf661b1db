// Stand-in for the robot maker's platform: the log of a sample execution.
using System.Collections.Generic;

namespace Telbezo.Palplus.SampleLibrary
{
    public interface IExecutionLogData
    {
        string ExecutionLog { get; }

        object ReturnValue { get; }

        IEnumerable<ExecutionError> Errors { get; }

        bool FakeInjectionPerformed { get; }
    }
}

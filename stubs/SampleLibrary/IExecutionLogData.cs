// Stand-in for the robot maker's platform: the log of a sample execution.
using System.Collections.Generic;

namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// The log and result of a sample execution.
    /// </summary>
    public interface IExecutionLogData
    {
        /// <summary>The execution log text.</summary>
        string ExecutionLog { get; }

        /// <summary>The value the method returned.</summary>
        object ReturnValue { get; }

        /// <summary>The errors of the execution.</summary>
        IEnumerable<ExecutionError> Errors { get; }

        /// <summary>Whether an injection was only simulated.</summary>
        bool FakeInjectionPerformed { get; }
    }
}

// Stand-in for the robot maker's platform: the event data of a sample state change.
using System;

namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// Event data of a sample state change.
    /// </summary>
    public class SampleStateChangedEventArgs : EventArgs
    {
        internal SampleStateChangedEventArgs(ISample sample, SampleState state, string validationError, IExecutionLogData logData, DateTime expectedEnd)
        {
            Sample = sample;
            State = state;
            ValidationError = validationError;
            LogData = logData;
            ExpectedEnd = expectedEnd;
        }

        /// <summary>The sample.</summary>
        public ISample Sample { get; }

        /// <summary>The new state.</summary>
        public SampleState State { get; }

        /// <summary>Why the sample was refused, or null.</summary>
        public string ValidationError { get; }

        /// <summary>The log of a finished sample, or null.</summary>
        public IExecutionLogData LogData { get; }

        /// <summary>When the sample is expected to end, in the robot's clock.</summary>
        public DateTime ExpectedEnd { get; }
    }
}

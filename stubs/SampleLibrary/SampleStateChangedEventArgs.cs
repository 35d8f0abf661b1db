// Stand-in for the robot maker's platform: the event data of a sample state change.
using System;

namespace Telbezo.Palplus.SampleLibrary
{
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

        public ISample Sample { get; }

        public SampleState State { get; }

        public string ValidationError { get; }

        public IExecutionLogData LogData { get; }

        public DateTime ExpectedEnd { get; }
    }
}

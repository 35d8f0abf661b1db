// Stand-in for the robot maker's platform: the event data of the schedule execution.
using System;
using Telbezo.Palplus.SampleLibrary;

namespace Telbezo.Palplus.Scheduler.Implementation.V2.Sequences
{
    /// <summary>
    /// Event data of the schedule execution: the sample starting and the expected end of its sequence.
    /// </summary>
    public class ScheduleEventArgs : EventArgs
    {
        internal ScheduleEventArgs(ISample sample, DateTime sequenceEnd)
        {
            Sample = sample;
            SequenceEnd = sequenceEnd;
        }

        /// <summary>The sample starting.</summary>
        public ISample Sample { get; }

        /// <summary>When the sequence is expected to end, in the robot's clock.</summary>
        public DateTime SequenceEnd { get; }
    }
}

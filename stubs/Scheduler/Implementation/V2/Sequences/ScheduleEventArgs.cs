// Stand-in for the robot maker's platform: the event data of the schedule execution.
using System;
using Telbezo.Palplus.SampleLibrary;

namespace Telbezo.Palplus.Scheduler.Implementation.V2.Sequences
{
    public class ScheduleEventArgs : EventArgs
    {
        internal ScheduleEventArgs(ISample sample, DateTime sequenceEnd)
        {
            Sample = sample;
            SequenceEnd = sequenceEnd;
        }

        public ISample Sample { get; }

        public DateTime SequenceEnd { get; }
    }
}

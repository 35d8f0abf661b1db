// Stand-in for the robot maker's platform: the execution part of the scheduler.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.SampleLibrary;
using Telbezo.Palplus.Scheduler.Implementation.V2.Sequences;

namespace Telbezo.Palplus.Scheduler
{
    public interface ISampleExecutionService
    {
        event EventHandler ScheduleUpdated;

        event EventHandler<ScheduleEventArgs> ScheduleExecutionEvent;

        event EventHandler<SampleStateChangedEventArgs> SampleStateChanged;

        event EventHandler StatusTextChanged;

        string StatusText { get; }

        void StartSamples(IEnumerable<ISample> samples);

        object ReadEntireSchedule();

        object GetSampleExecutionStatus();
    }
}

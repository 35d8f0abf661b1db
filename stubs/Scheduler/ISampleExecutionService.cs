// Stand-in for the robot maker's platform: the execution part of the scheduler.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.SampleLibrary;
using Telbezo.Palplus.Scheduler.Implementation.V2.Sequences;

namespace Telbezo.Palplus.Scheduler
{
    /// <summary>
    /// Runs the schedule of samples and reports on it.
    /// </summary>
    public interface ISampleExecutionService
    {
        /// <summary>Occurs when the schedule changed.</summary>
        event EventHandler ScheduleUpdated;

        /// <summary>Occurs when the execution of the schedule progresses.</summary>
        event EventHandler<ScheduleEventArgs> ScheduleExecutionEvent;

        /// <summary>Occurs when the state of a sample changed.</summary>
        event EventHandler<SampleStateChangedEventArgs> SampleStateChanged;

        /// <summary>Occurs when the robot's status text changed.</summary>
        event EventHandler StatusTextChanged;

        /// <summary>
        /// Gets the robot's status text.
        /// </summary>
        string StatusText { get; }

        /// <summary>
        /// Queues the samples as one sequence and runs it; the states follow through <see cref="SampleStateChanged"/>.
        /// </summary>
        void StartSamples(IEnumerable<ISample> samples);

        /// <summary>
        /// Returns the whole schedule.
        /// </summary>
        object ReadEntireSchedule();

        /// <summary>
        /// Returns the execution status of the samples.
        /// </summary>
        object GetSampleExecutionStatus();
    }
}

/*
 * Reports scheduler batch timing: BatchTimingStatus joins the current and next job timings with a
 * remaining time, and JobBatchTimingUpdatedEventArgs carries one such status with a copy of the
 * active jobs. Both are constructed only inside this assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Palplus.Integration.Driver.Scheduled
{
    public class BatchTimingStatus
    {
        /// <summary>
        /// Built once from the pal offset and sequence end; RemainingTime asks it on every read
        /// instead of storing a value.
        /// </summary>
        private readonly Implementation.Scheduler.JobEndTimeCaclulator _remainingTimeCalculator;

        internal BatchTimingStatus (TimeSpan palOffset, DateTime sequenceEnd, JobTimingStatus currentSample, JobTimingStatus nextSample)
        {
            _remainingTimeCalculator = new Implementation.Scheduler.JobEndTimeCaclulator (palOffset, sequenceEnd);
            CurrentJobTiming = currentSample;
            NextJobTiming = nextSample;
        }

        public TimeSpan RemainingTime {
            get {
                return _remainingTimeCalculator.RemainingTime;
            }
        }

        /// <summary>
        /// Gets the current job timing.
        /// </summary>
        public JobTimingStatus CurrentJobTiming { get; private set; }

        /// <summary>
        /// Gets the next job timing.
        /// </summary>
        public JobTimingStatus NextJobTiming { get; private set; }

        public override string ToString ()
        {
            // Reference comparison, as the class defines no equality operator, so only the shared
            // Empty instance prints this form, not a new instance built from the same values.
            if (this == Empty) {
                return "<BatchTimingStatus Empty>";
            }
            return string.Format ("<BatchTimingStatus Current={0} Next={1} Total Remaining:{2}>", CurrentJobTiming, NextJobTiming, RemainingTime);
        }

        /// <summary>
        /// Zero offset, an end of DateTime.MaxValue and two default job timings stand for no batch.
        /// </summary>
        public static readonly BatchTimingStatus Empty = new BatchTimingStatus (TimeSpan.Zero, DateTime.MaxValue, new JobTimingStatus (), new JobTimingStatus ());
    }

    public class JobBatchTimingUpdatedEventArgs : EventArgs
    {
        internal JobBatchTimingUpdatedEventArgs (BatchTimingStatus batchTimingStatus, IEnumerable<JobTimingStatus> activeJobs)
        {
            this.BatchTimingStatus = batchTimingStatus;
            // ToList copies the active jobs now, so later changes to the source sequence do not
            // show in the event; a null sequence throws here.
            ActiveJobs = activeJobs.ToList ();
        }

        /// <summary>
        /// Gets the overall batch timing status.
        /// </summary>
        public BatchTimingStatus BatchTimingStatus { get; private set; }

        /// <summary>
        /// Gets the collection of active jobs.
        /// </summary>
        public IEnumerable<JobTimingStatus> ActiveJobs { get; private set; }
    }
}

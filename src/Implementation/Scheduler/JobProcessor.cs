using System;
using System.Collections.Generic;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Scheduler
{
    /// <summary>
    /// Processes the jobs of the scheduler service and estimates their timing.
    /// </summary>
    internal class JobProcessor
    {
        private readonly Dictionary<string, DateTime> jobEnds = new Dictionary<string, DateTime>();

        internal JobProcessor(TimeSpan palOffset)
        {
            PalOffset = palOffset;
        }

        /// <summary>
        /// Gets how far the local clock is ahead of the robot's clock.
        /// </summary>
        internal TimeSpan PalOffset { get; private set; }

        /// <summary>
        /// Sets the expected end of a job in the robot's clock.
        /// </summary>
        internal void SetJobEnd(string jobId, DateTime end)
        {
            lock (jobEnds)
            {
                jobEnds[jobId] = end;
            }
        }

        /// <summary>
        /// Gets the estimated remaining time of a job; zero for a job it does not know.
        /// </summary>
        /// <param name="jobId">The id of the job.</param>
        internal TimeSpan GetJobRemainingTime(string jobId)
        {
            DateTime end;
            lock (jobEnds)
            {
                if (!jobEnds.TryGetValue(jobId, out end))
                {
                    return TimeSpan.Zero;
                }
            }
            return new JobEndTimeCaclulator(PalOffset, end).RemainingTime;
        }
    }
}

using System;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Scheduler
{
    /// <summary>
    /// Processes the jobs of the scheduler service and estimates their timing.
    /// </summary>
    internal class JobProcessor
    {
        /// <summary>
        /// Gets the estimated remaining time of a job; zero for a job it does not know.
        /// </summary>
        /// <param name="jobId">The id of the job.</param>
        internal TimeSpan GetJobRemainingTime(string jobId)
        {
            return TimeSpan.Zero;
        }
    }
}

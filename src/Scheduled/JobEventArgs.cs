using System;

namespace Telbezo.Palplus.Integration.Driver.Scheduled
{
    public class JobEventArgs : EventArgs
    {
        internal JobEventArgs (IJobInfo jobInfo)
        {
            JobInfo = jobInfo;
            // Defaults to a single-job event; only code in this library can mark it as affecting
            // the whole sequence.
            AffectsSequence = false;
        }

        /// <summary>
        /// Gets the job info of the affected job.
        /// </summary>
        public IJobInfo JobInfo { get; private set; }

        /// <summary>
        /// Gets a boolean value indicating if the event affects the whole sequence.
        /// </summary>
        public bool AffectsSequence { get; internal set; }
    }
}

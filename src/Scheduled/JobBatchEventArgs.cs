/*
 * Carries one job info batch to event handlers; only this assembly can construct it.
 */
using System;

namespace Telbezo.Palplus.Integration.Driver.Scheduled
{
    public class JobBatchEventArgs : EventArgs
    {
        internal JobBatchEventArgs (IJobInfoBatch infoBatch)
        {
            Batch = infoBatch;
        }

        public IJobInfoBatch Batch { get; private set; }
    }
}

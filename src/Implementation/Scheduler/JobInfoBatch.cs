using System;
using System.Collections.Generic;
using Telbezo.Palplus.Integration.Driver.Scheduled;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Scheduler
{
    /// <summary>
    /// A batch of jobs run as one sequence, with the processor that times them.
    /// </summary>
    internal class JobInfoBatch : IJobInfoBatch
    {
        internal JobInfoBatch(JobProcessor processor)
        {
            BatchId = Guid.NewGuid().ToString();
            Processor = processor;
            Jobs = new List<JobInfo>();
        }

        public string BatchId { get; private set; }

        internal JobProcessor Processor { get; private set; }

        internal List<JobInfo> Jobs { get; private set; }
    }
}

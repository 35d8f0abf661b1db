using System;
using System.Collections.Generic;

namespace Telbezo.Palplus.Integration.Driver.Scheduled
{
    /// <summary>
    /// Runs jobs on the robot through its scheduler and reports their progress.
    /// </summary>
    public interface IPalPlusSchedulerService
    {
        /// <summary>
        /// Raised when a batch of jobs starts.
        /// </summary>
        event EventHandler<JobBatchEventArgs> JobBatchStarted;

        /// <summary>
        /// Raised when a job changes.
        /// </summary>
        event EventHandler<JobEventArgs> JobUpdated;

        /// <summary>
        /// Raised when a batch of jobs has completed.
        /// </summary>
        event EventHandler<JobBatchEventArgs> JobBatchCompleted;

        /// <summary>
        /// Raised when the timing of a running batch changes.
        /// </summary>
        event EventHandler<JobBatchTimingUpdatedEventArgs> JobBatchTimingUpdated;

        /// <summary>
        /// Runs one job of the method (by name, among the methods the robot offers) per sample as
        /// one batch; each sample's parameters carry its location (<see cref="ParamaterCollectionConfigurationServiceExtension.SetLocation"/>).
        /// The jobs follow through <see cref="JobUpdated"/> until <see cref="JobBatchCompleted"/>.
        /// </summary>
        /// <returns>The jobs, in the order of the samples.</returns>
        /// <exception cref="ArgumentNullException">The method name is null.</exception>
        /// <exception cref="ArgumentException">There are no samples.</exception>
        IList<IJobInfo> RunJobs(string methodName, IEnumerable<ParameterCollection> samples);

        /// <summary>
        /// Gets whether this driver holds the robot's scheduler lock.
        /// </summary>
        bool IsLocked { get; }

        /// <summary>
        /// Locks the robot's scheduler for this driver.
        /// </summary>
        void Lock();

        /// <summary>
        /// Releases the lock taken by <see cref="Lock" />.
        /// </summary>
        void Unlock();
    }
}

using System;
using System.Collections.Generic;
using Telbezo.Palplus.Integration.Driver.Exceptions;

namespace Telbezo.Palplus.Integration.Driver.Scheduled
{
    /// <summary>
    /// Information of a job: its state, result and errors.
    /// </summary>
    public interface IJobInfo
    {
        /// <summary>
        /// Gets the batch the job is part of, or null.
        /// </summary>
        IJobInfoBatch Batch { get; }

        /// <summary>
        /// Gets the method name of the sample.
        /// </summary>
        string MethodName { get; }

        /// <summary>
        /// Gets the parameters applied to the sample.
        /// </summary>
        IParameterCollection SampleParameters { get; }

        /// <summary>
        /// Gets the id of the job.
        /// </summary>
        string JobId { get; }

        /// <summary>
        /// Gets an estimation of the remaining time of execution for this job.
        /// </summary>
        TimeSpan RemainingTime { get; }

        /// <summary>
        /// Gets the display name of the sample.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Retrieves the result returned by the method executed for the job.
        /// </summary>
        object RetrieveResult();

        /// <summary>
        /// Retrieves the execution log of the job, or null.
        /// </summary>
        string GetExecutionLog();

        /// <summary>
        /// Gets the first error of runtime, validation and processing error, or empty.
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// Gets the error raised while processing the job, or empty.
        /// </summary>
        string ProcessingError { get; }

        /// <summary>
        /// Gets the error raised while validating the job, or empty.
        /// </summary>
        string ValidationError { get; }

        /// <summary>
        /// Gets the errors the robot reported while running the job.
        /// </summary>
        IEnumerable<IDriverRuntimeError> Errors { get; }

        /// <summary>
        /// Gets the first error the robot reported while running the job, or empty.
        /// </summary>
        string RuntimeError { get; }

        /// <summary>
        /// Gets whether the job is done, aborted or refused.
        /// </summary>
        bool HasCompleted { get; }

        /// <summary>
        /// Gets whether the job has an error.
        /// </summary>
        bool HasError { get; }

        /// <summary>
        /// Gets the state of the job.
        /// </summary>
        PalPlusSampleState JobState { get; }

        /// <summary>
        /// Gets whether the job was skipped.
        /// </summary>
        bool SkippedSample { get; }

        /// <summary>
        /// Gets whether the sequence of the job was aborted.
        /// </summary>
        bool SequenceAborted { get; }

        /// <summary>
        /// Gets whether the sequence of the job was terminated.
        /// </summary>
        bool SequenceTerminated { get; }

        /// <summary>
        /// Gets the result of a completed job.
        /// </summary>
        PalPlusSampleResult JobResult { get; }

        /// <summary>
        /// Gets the location of the sample, or null.
        /// </summary>
        ISamplePosition SampleLocation { get; }
    }
}

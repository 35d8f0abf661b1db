using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Units;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.Integration.Driver.Scheduled;
using Telbezo.Palplus.SampleLibrary;
using NLog;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Scheduler
{
	/// <summary>
	/// Holds information of a job for the purposes of querying the job result etc.
	/// </summary>
	internal class JobInfo : IJobInfo
	{
		private static readonly Logger logger = LogManager.GetLogger(typeof(JobInfo).FullName);

		private readonly string jobId;
		private PalPlusSampleState state;
		private string validationError = string.Empty;
		private string processingError = string.Empty;
		private IExecutionLogData logData;
		private object resultData;
		private readonly ISample jobObject;
		private readonly ISamplePosition sampleLocation;

		private readonly JobProcessor _processor;

		private readonly IJobInfoBatch _batch;

		/// <summary>
		/// The batch this JobInfo is part of
		/// </summary>
		public IJobInfoBatch Batch { get { return _batch; } }

		/// <summary>
		///     Initializes a new instance of the <see cref="JobInfo" /> class.
		/// </summary>
		/// <param name="jobId">The id of the job.</param>
		internal JobInfo(string jobId) : this(jobId, null, null, null, null) { }

		/// <summary>
		///     Initializes a new instance of the <see cref="JobInfo" /> class.
		/// </summary>
		/// <param name="jobId">The id of the job.</param>
		/// <param name="jobObject">The sample that was used to create the job</param>
		/// <param name="location">The location where the job was performed</param>
		/// <param name="processor">The processor responsible for this job</param>
		internal JobInfo(string jobId, ISample jobObject, ISamplePosition location, JobProcessor processor, IJobInfoBatch batch)
		{
			if (jobId == null)
			{
				throw new ArgumentNullException("jobId");
			}

			// Batch, sample, location and processor may all be null; the id-only constructor
			// passes null for each.
			_batch = batch;

			this.jobId = jobId;
			logData = null;
			this.jobObject = jobObject;
			state = PalPlusSampleState.Unknown;
			sampleLocation = location;

			_processor = processor;
		}

		/// <summary>
		/// The method name of the sample
		/// </summary>
		public string MethodName
		{
			get
			{
				// Returns null when there is no job object or the sample has no script.
				return JobObject?.Script == null ? null : JobObject.Script.MethodName;
			}
		}

		/// <summary>
		/// The parameters applied to the sample
		/// </summary>
		public IParameterCollection SampleParameters
		{
			get
			{
				var dict = new Dictionary<string, object>();
				//Add the sample parameters to our values
				foreach (var sampleParameter in JobObject.Script.SampleListParameters)
				{
					dict[sampleParameter.Name] = sampleParameter.Value;
					if (sampleParameter.HasUnit)
					{
						// A value with a unit replaces the plain value set above; its Value must
						// be a boxed double or the unboxing cast throws.
						dict[sampleParameter.Name] = new Quantity((double)sampleParameter.Value, sampleParameter.Unit);
					}
				}

				return Driver.ParameterCollection.FromPalPlusDictionaryValues(dict);
			}
		}

		/// <summary>
		///     Gets the id of the job associated with this instance
		/// </summary>
		/// <value>The job id</value>
		public string JobId { get { return jobId; } }

		/// <summary>
		///     An estimation of the remaining time of execution for this job.
		/// </summary>
		public TimeSpan RemainingTime
		{
			get
			{
				// Needs a processor; a JobInfo built with only an id has none.
				return _processor.GetJobRemainingTime(jobId);
			}
		}

		/// <summary>
		/// Gets the display name of the <see cref="JobObject"/>.
		/// </summary>
		public string DisplayName { get { return JobObject?.DisplayName ?? string.Empty; } }

		/// <summary>
		///     Retrieves the result returned by the method executed for the job
		/// </summary>
		/// <returns>The result of the job's execution</returns>
		public object RetrieveResult()
		{
			return resultData;
		}

		/// <summary>
		///     Retrieves the executionLog of PAL Plus
		/// </summary>
		/// <returns>The ExecutionLog of the job's execution</returns>
		public string GetExecutionLog()
		{
			if (logData == null)
			{
				return null;
			}

			return logData.ExecutionLog;
		}

		/// <summary>
		///     Sets The ExecutionLog
		/// </summary>
		internal void SetExecutionLog(IExecutionLogData executionLogData)
		{
			if (executionLogData != null)
			{
				// The result is taken from the log data; a null argument keeps the previous log
				// and result.
				resultData = executionLogData.ReturnValue;
				logData = executionLogData;
			}
		}

		/// <summary>
		///     Returns the error message (if any) returned while processing the job
		/// </summary>
		/// <value>The error message.</value>
		public string ErrorMessage
		{
			get
			{
				// Order gives precedence: runtime error, then validation error, then processing
				// error; empty when none is set.
				if (!string.IsNullOrEmpty(RuntimeError))
				{
					return RuntimeError;
				}
				if (!string.IsNullOrEmpty(ValidationError))
				{
					return ValidationError;
				}
				if (!string.IsNullOrEmpty(ProcessingError))
				{
					return ProcessingError;
				}
				return string.Empty;
			}
		}

		public string ProcessingError
		{
			get { return processingError; }
			internal set
			{
				// Null or empty is ignored, so once set the error cannot be cleared through this
				// setter.
				if (!string.IsNullOrEmpty(value))
				{
					processingError = value;
				}
			}
		}

		public string ValidationError
		{
			get { return validationError; }
			internal set
			{
				// As with ProcessingError, null or empty values are ignored.
				if (!string.IsNullOrEmpty(value))
				{
					validationError = value;
				}
			}
		}

		/// <summary>
		/// Gets a <see cref="System.Collections.Generic.IEnumerable{T}">collection</see> of all the errors executed by this Job
		/// </summary>
		public IEnumerable<IDriverRuntimeError> Errors
		{
			get
			{
				if (logData == null)
				{
					// Iterator body: logData is read when the sequence is enumerated, not when the
					// property is read.
					yield break;
				}

				foreach (var error in logData.Errors)
				{
					if (error.Code < 0) // negative error codes should NOT be reported!
					{
						continue;
					}
					// Falls back to the raw localization key when formatting gives null.
					var localizedMessage = ModelTranslations.FormatMessage(error.LocalizationKey, error.LocalizationArguments) ?? error.LocalizationKey;
					yield return new DriverRuntimeError(error.Code, error.LocalizationKey, localizedMessage);
				}
			}
		}

		/// <summary>
		///     Returns the error (if any) returned while running the method for the job
		/// </summary>
		/// <value>The error message.</value>
		public string RuntimeError
		{
			get
			{
				// Takes the first error with a reportable code; as in Errors, negative codes are skipped.
				var runtimeError = logData != null && logData.Errors != null ? logData.Errors.FirstOrDefault(error => error.Code >= 0) : null;
				if (runtimeError != null)
				{
					return ModelTranslations.FormatMessage(runtimeError.LocalizationKey, runtimeError.LocalizationArguments) ?? runtimeError.LocalizationKey;
				}
				return string.Empty;
			}
		}

		/// <summary>
		///     Returns whether or not processing of the job has been completed.
		/// </summary>
		/// <value><b>true</b> if the processing has completely finished (i.e. an exception occurred, or done or aborted); otherwise, <b>false</b>.</value>
		/// <remarks>
		///     Indicates that the processing has executed to some extent if set to true. If set to
		///     <b>false</b>, signifies that either the processing is ongoing or that it is queued
		///     for execution.
		/// </remarks>
		public bool HasCompleted
		{
			// Done, Aborted and Refused are the final states; Refused also makes HasError true
			// even without a message.
			get { return state == PalPlusSampleState.Done || state == PalPlusSampleState.Aborted || state == PalPlusSampleState.Refused; }
		}

		/// <summary>
		///     An indication of whether processing had an error or not
		/// </summary>
		/// <value><b>true</b> if processing completed with an error; otherwise, <b>false</b>.</value>
		/// <remarks>
		/// Validation errors also qualify as an error; 
		/// so a job can still have state != Completed and <see cref="HasError"/> == true
		/// </remarks>
		public bool HasError { get { return !string.IsNullOrEmpty(ErrorMessage) || (HasCompleted && state == PalPlusSampleState.Refused); } }

		/// <summary>
		///     The state of the processing of the job. This state can be used to follow the job's progress.
		/// </summary>
		/// <value>The state of the sample <see cref="PalPlusSampleState" /></value>
		/// <remarks>Follow a job's execution on PAL Plus by checking the returned value of this property</remarks>
		public PalPlusSampleState JobState
		{
			get { return state; }
			set
			{
				// No transition checks: any state is accepted, including a move back from a final
				// one.
				state = value;
			}
		}

		/// <summary>
		/// Was the job skipped?
		/// </summary>
		public bool SkippedSample { get; internal set; }

		public bool SequenceAborted { get; internal set; }
		public bool SequenceTerminated { get; internal set; }



		/// <summary>
		///     Returns the result status of a completed processing.
		/// </summary>
		public PalPlusSampleResult JobResult
		{
			get
			{
				if (!HasCompleted)
				{
					return PalPlusSampleResult.Unknown;
				}
				// Checked before HasError, so a fake injection reports FakeInjected even when
				// errors exist; unfinished jobs are always Unknown.
				if (logData != null && logData.FakeInjectionPerformed)
				{
					return PalPlusSampleResult.FakeInjected;
				}
				if (HasError)
				{
					return PalPlusSampleResult.Failed;
				}
				return PalPlusSampleResult.Success;
			}
		}

		internal ISample JobObject { get { return jobObject; } }

		public ISamplePosition SampleLocation { get { return sampleLocation; } }

		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append("[JobInfo: ");

			sb.Append("jobId=");
			sb.Append(jobId);
			sb.Append(", state=");
			sb.Append(JobState);
			if (SequenceTerminated)
			{
				sb.Append(", terminated");
			}
			sb.Append(", error=");
			sb.Append(ErrorMessage);
			sb.Append(", hasResult=");
			sb.Append(resultData != null);
			sb.Append(", result=");
			// A null result is written as empty text; hasResult above tells the two cases apart.
			sb.Append(resultData ?? string.Empty);
			sb.Append(", sampleResultState=");
			sb.Append(JobResult);
			sb.Append(", hasLog=");
			sb.Append(logData != null);
			sb.Append(", log=");
			// Empty log text both when no log exists and when its ExecutionLog is null.
			sb.Append(logData != null ? logData.ExecutionLog ?? string.Empty : string.Empty);

			sb.Append(']');
			return sb.ToString();
		}
	}
}

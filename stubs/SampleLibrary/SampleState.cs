// Stand-in for the robot maker's platform: the state of a sample in the scheduler.
namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// The state of a sample in the scheduler.
    /// </summary>
    public enum SampleState
    {
        /// <summary>Waiting to run.</summary>
        Queued,
        /// <summary>Being run by the robot.</summary>
        Running,
        /// <summary>Finished without errors.</summary>
        Done,
        /// <summary>Not accepted (unknown method or parameter).</summary>
        Refused,
        /// <summary>Ended by a runtime error.</summary>
        Aborted
    }
}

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
        /// <summary>Running.</summary>
        Running,
        /// <summary>Finished.</summary>
        Done,
        /// <summary>Not accepted by the scheduler.</summary>
        Refused,
        /// <summary>Stopped by an error.</summary>
        Aborted
    }
}

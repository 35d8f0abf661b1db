// Stand-in for the robot maker's platform: the state of a sample in the scheduler.
namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// The state of a sample in the scheduler.
    /// </summary>
    public enum SampleState
    {
        Queued,
        Running,
        Done,
        Refused,
        Aborted
    }
}

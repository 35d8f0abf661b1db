// Stand-in for the robot maker's platform: the state of a sample in the scheduler.
namespace Telbezo.Palplus.SampleLibrary
{
    public enum SampleState
    {
        Queued,
        Running,
        Done,
        Refused,
        Aborted
    }
}

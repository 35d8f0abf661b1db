// Stand-in for the robot maker's platform: a sample of the scheduler.
namespace Telbezo.Palplus.SampleLibrary
{
    public interface ISample
    {
        SampleScript Script { get; }

        string DisplayName { get; }
    }
}

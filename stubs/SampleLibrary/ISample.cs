// Stand-in for the robot maker's platform: a sample of the scheduler.
namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// A sample of the scheduler: the method script it runs.
    /// </summary>
    public interface ISample
    {
        /// <summary>The method script of the sample.</summary>
        SampleScript Script { get; }

        /// <summary>The name shown for the sample.</summary>
        string DisplayName { get; }
    }
}

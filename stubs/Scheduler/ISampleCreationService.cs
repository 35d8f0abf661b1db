// Stand-in for the robot maker's platform: the creation part of the scheduler.
namespace Telbezo.Palplus.Scheduler
{
    /// <summary>
    /// Creates samples.
    /// </summary>
    public interface ISampleCreationService
    {
    }
}

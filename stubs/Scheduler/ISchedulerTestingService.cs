// Stand-in for the robot maker's platform: the testing part of the scheduler.
namespace Telbezo.Palplus.Scheduler
{
    /// <summary>
    /// Test functions of the scheduler.
    /// </summary>
    public interface ISchedulerTestingService
    {
    }
}

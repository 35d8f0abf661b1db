// Stand-in for the robot maker's platform: the testing part of the scheduler.
namespace Telbezo.Palplus.Scheduler
{
    public interface ISchedulerTestingService
    {
    }
}

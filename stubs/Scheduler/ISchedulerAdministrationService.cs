// Stand-in for the robot maker's platform: the administration part of the scheduler.
namespace Telbezo.Palplus.Scheduler
{
    public interface ISchedulerAdministrationService
    {
    }
}

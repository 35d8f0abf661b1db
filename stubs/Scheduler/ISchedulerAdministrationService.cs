// Stand-in for the robot maker's platform: the administration part of the scheduler.
namespace Telbezo.Palplus.Scheduler
{
    /// <summary>
    /// Administers the scheduler.
    /// </summary>
    public interface ISchedulerAdministrationService
    {
    }
}

// Stand-in for the robot maker's platform: resources of the robot that a client can lock.
namespace Telbezo.Palplus.PalPlusApi
{
    public enum RobotResources
    {
        Maintenance,
        DirectControl,
        Scheduler
    }
}

// Stand-in for the robot maker's platform: resources of the robot that a client can lock.
namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Resources of the robot that a client can lock.
    /// </summary>
    public enum RobotResources
    {
        /// <summary>Maintenance (backups, restores).</summary>
        Maintenance,
        /// <summary>Direct execution of activities.</summary>
        DirectControl,
        /// <summary>The scheduler.</summary>
        Scheduler
    }
}

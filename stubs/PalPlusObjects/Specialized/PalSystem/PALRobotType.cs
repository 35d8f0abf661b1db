// Stand-in for the robot maker's platform: the type of a robot.
namespace Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem
{
    /// <summary>
    /// The type of a robot.
    /// </summary>
    public enum PALRobotType
    {
        /// <summary>Not known.</summary>
        Unknown,
        /// <summary>A robot with a long rail.</summary>
        Extended
    }
}

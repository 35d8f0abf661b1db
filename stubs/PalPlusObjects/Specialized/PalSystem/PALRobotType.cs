// Stand-in for the robot maker's platform: the type of a robot.
namespace Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem
{
    public enum PALRobotType
    {
        Unknown,
        Extended
    }
}

// Stand-in for the robot maker's platform: special features of a robot head.
namespace Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem
{
    /// <summary>
    /// Special features of a robot head (the platform's spelling).
    /// </summary>
    public enum HeadSpecialFetures
    {
    }
}

// Stand-in for the robot maker's platform: special features of a robot head.
namespace Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem
{
    [System.Flags]
    public enum HeadSpecialFetures
    {
        None = 0,
        BarcodeReader = 1,
        Camera = 2
    }
}

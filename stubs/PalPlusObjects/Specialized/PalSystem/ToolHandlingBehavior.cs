// Stand-in for the robot maker's platform: how a robot head handles tools.
namespace Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem
{
    public enum ToolHandlingBehavior
    {
        SatamNone,
        Rtc,
        Rsi,
        Lsi
    }
}

// Stand-in for the robot maker's platform: how a robot head handles tools.
namespace Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem
{
    /// <summary>
    /// How a robot head handles tools.
    /// </summary>
    public enum ToolHandlingBehavior
    {
        /// <summary>No automatic tool handling.</summary>
        SatamNone,
        /// <summary>Robotic tool change.</summary>
        Rtc,
        /// <summary>Robotic smart interface.</summary>
        Rsi,
        /// <summary>Liquid smart interface.</summary>
        Lsi
    }
}

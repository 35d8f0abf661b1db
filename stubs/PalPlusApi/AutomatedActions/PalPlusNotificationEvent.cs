// Stand-in for the robot maker's platform: kinds of notifications from the robot.
namespace Telbezo.Palplus.PalPlusApi.AutomatedActions
{
    /// <summary>
    /// Kinds of notifications from the robot.
    /// </summary>
    public enum PalPlusNotificationEvent
    {
        /// <summary>A signal changed.</summary>
        SignalRaised,
        /// <summary>An inject signal of a chromatography system changed.</summary>
        InjectSignalRaised
    }
}

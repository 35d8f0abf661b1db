// Stand-in for the robot maker's platform: kinds of notifications from the robot.
namespace Telbezo.Palplus.PalPlusApi.AutomatedActions
{
    public enum PalPlusNotificationEvent
    {
        SignalRaised,
        InjectSignalRaised
    }
}

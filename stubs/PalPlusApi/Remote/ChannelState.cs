// Stand-in for the robot maker's platform: the state of the channel to the robot.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    public enum ChannelState
    {
        NotConnected = 0,
        Opened
    }
}

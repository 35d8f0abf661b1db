// Stand-in for the robot maker's platform: the state of the channel to the robot.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// The state of the channel to the robot.
    /// </summary>
    public enum ChannelState
    {
        /// <summary>No channel.</summary>
        NotConnected = 0,
        /// <summary>The channel is open.</summary>
        Opened
    }
}

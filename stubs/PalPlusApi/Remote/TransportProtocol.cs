// Stand-in for the robot maker's platform: the transport to a robot.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// The transport to a robot.
    /// </summary>
    public enum TransportProtocol
    {
        /// <summary>TCP.</summary>
        NetTcp
    }
}

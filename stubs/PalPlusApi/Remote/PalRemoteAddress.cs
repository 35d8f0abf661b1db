// Stand-in for the robot maker's platform: the network address of a robot.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// The network address of a robot.
    /// </summary>
    public class PalRemoteAddress
    {
        /// <summary>The host name or IP address.</summary>
        public string Host { get; set; }

        /// <summary>The TCP port.</summary>
        public int Port { get; set; }

        /// <summary>The transport.</summary>
        public TransportProtocol TransportProtocol { get; set; }
    }
}

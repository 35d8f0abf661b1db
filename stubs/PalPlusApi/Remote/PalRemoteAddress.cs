// Stand-in for the robot maker's platform: the network address of a robot.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    public class PalRemoteAddress
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public TransportProtocol TransportProtocol { get; set; }
    }
}

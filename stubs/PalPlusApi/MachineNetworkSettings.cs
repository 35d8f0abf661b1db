// Stand-in for the robot maker's platform: the network settings of a robot.
namespace Telbezo.Palplus.PalPlusApi
{
    public class MachineNetworkSettings
    {
        public bool UseDhcp { get; internal set; }

        public string IPAddress { get; internal set; }

        public string SubnetMask { get; internal set; }

        public string DefaultGateway { get; internal set; }

        public string NameServer1 { get; internal set; }

        public string NameServer2 { get; internal set; }

        public bool UseDynamicNameServers { get; internal set; }

        public string MacAddress { get; internal set; }
    }
}

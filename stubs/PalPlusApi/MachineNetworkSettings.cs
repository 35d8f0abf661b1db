// Stand-in for the robot maker's platform: the network settings of a robot.
namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// The network settings of a robot as configured on it; the static addresses are the
    /// configured texts.
    /// </summary>
    public class MachineNetworkSettings
    {
        /// <summary>Whether the robot asks for its address by DHCP.</summary>
        public bool UseDhcp { get; internal set; }

        /// <summary>The static IPv4 address.</summary>
        public string IPAddress { get; internal set; }

        /// <summary>The network mask.</summary>
        public string SubnetMask { get; internal set; }

        /// <summary>The default gateway.</summary>
        public string DefaultGateway { get; internal set; }

        /// <summary>The primary name server.</summary>
        public string NameServer1 { get; internal set; }

        /// <summary>The secondary name server.</summary>
        public string NameServer2 { get; internal set; }

        /// <summary>Whether the name servers come from the DHCP server.</summary>
        public bool UseDynamicNameServers { get; internal set; }

        /// <summary>The MAC address of the main network card.</summary>
        public string MacAddress { get; internal set; }
    }
}

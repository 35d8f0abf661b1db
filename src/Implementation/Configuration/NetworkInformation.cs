/*
 * Reads the robot's network settings from the machine data service on every property access, with
 * no caching, so two properties read one after the other may see different snapshots. Read
 * failures and missing settings become GeneralControllerException. The static address properties
 * share one helper that refuses them while DHCP is on and then checks that the value is a dotted
 * four-part IPv4 address.
 */
using System;
using System.Net.Sockets;
using System.ServiceModel;

using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Configuration
{
    /// <summary>
    /// The network information of the robot, read from its network settings on every access.
    /// </summary>
    internal class NetworkInformation : INetworkInformation
    {
        private readonly IMachineDataService machineDataService;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkInformation"/> class.
        /// </summary>
        /// <param name="machineDataService">The data service of the machine.</param>
        internal NetworkInformation(IMachineDataService machineDataService)
        {
            this.machineDataService = machineDataService;
        }

        public bool UseDHCP
        {
            get { return Settings.UseDhcp; }
        }

        public string IPAddress
        {
            // Goes through GetStaticAddress, so it throws rather than return a value when DHCP is
            // on or the stored text is not a four-part IPv4 address.
            get { return GetStaticAddress(s => s.IPAddress, "IP address"); }
        }

        public string SubnetMask
        {
            get { return GetStaticAddress(s => s.SubnetMask, "subnet mask"); }
        }

        public string DefaultGateway
        {
            get { return GetStaticAddress(s => s.DefaultGateway, "default gateway"); }
        }

        public string NameServer1
        {
            get { return GetStaticAddress(s => s.NameServer1, "primary name server"); }
        }

        public string NameServer2
        {
            get { return GetStaticAddress(s => s.NameServer2, "secondary name server"); }
        }

        public bool UseDynamicNameservers
        {
            get { return Settings.UseDynamicNameServers; }
        }

        public string MacAddress
        {
            get { return Settings.MacAddress; }
        }

        private MachineNetworkSettings Settings
        {
            get
            {
                MachineNetworkSettings settings;
                try
                {
                    settings = machineDataService.GetNetworkSettings();
                }
                catch (Exception e) when (e is PalException || e is CommunicationException || e is TimeoutException)
                {
                    throw new GeneralControllerException("Unable to read the network settings: " + e.Message, e);
                }
                if (settings == null)
                {
                    throw new GeneralControllerException("The robot has no network settings.", null);
                }
                return settings;
            }
        }

        private string GetStaticAddress(Func<MachineNetworkSettings, string> select, string name)
        {
            var settings = Settings;
            // The selector runs before the DHCP check, so under DHCP an OfflineException is thrown
            // whatever the stored address is.
            var address = select(settings);
            if (settings.UseDhcp)
            {
                throw new OfflineException("The robot uses DHCP, so its " + name + " is not static.");
            }
            if (address == null || address.Split('.').Length != 4
                || !System.Net.IPAddress.TryParse(address, out System.Net.IPAddress parsed)
                || parsed.AddressFamily != AddressFamily.InterNetwork)
            {
                // A null address shows as empty quotes in the message, because concatenating null
                // gives an empty string.
                throw new WrongObjectTypeException("The " + name + " '" + address + "' is not an IPv4 address.");
            }
            return address;
        }
    }
}

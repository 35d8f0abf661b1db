namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Network information
    /// </summary>
    public interface INetworkInformation
    {
        /// <summary>
        /// Gets a value indicating whether the Instrument is asking network-settings via DHCP.
        /// Returns true, if DHCP shall be used.
        /// </summary>
        bool UseDHCP { get; }

        /// <summary>
        /// Gets the instruments IP4address (ie, "192.168.0.57")
        /// Returns instruments IP4address if DHCP is disabled; exeption otherwise;
        /// </summary>
        string IPAddress { get; }

        /// <summary>
        /// Gets the instruments network mask (ie 255.255.255.0)
        /// If Offline (DHCP is enabled) Exceptions is thrown with more details.
        /// OfflineException if instrument is in DHCP mode
        /// WrongObjectTypeException if ip4 is invalid
        /// GeneralControllerException if other error
        /// </summary>
        string SubnetMask { get; }

        /// <summary>
        /// Gets the instruments configured gateway (ie, "192.168.0.254")
        /// If Offline (DHCP is enabled) Exceptions is thrown with more details.
        /// OfflineException if instrument is in DHCP mode
        /// WrongObjectTypeException if ip4 is invalid
        /// GeneralControllerException if other error
        /// </summary>
        string DefaultGateway { get; }

        /// <summary>
        /// Gets the instruments configured primary name server (ie, "192.168.0.254"(
        /// If Offline (DHCP is enabled) Exceptions is thrown with more details.
        /// OfflineException if instrument is in DHCP mode
        /// WrongObjectTypeException if ip4 is invalid
        /// GeneralControllerException if other error
        /// </summary>
        string NameServer1 { get; }

        /// <summary>
        /// Gets the instruments configured secondary name server (ie, "208.67.222.222")
        /// If Offline (DHCP is enabled) Exceptions is thrown with more details.
        /// OfflineException if instrument is in DHCP mode
        /// WrongObjectTypeException if ip4 is invalid
        /// GeneralControllerException if other error
        /// </summary>
        string NameServer2 { get; }

        /// <summary>
        /// Gets a value indicating whether the Instrument is asking for name servers from the DHCP server
        /// </summary>
        bool UseDynamicNameservers { get; }

        /// <summary>
        /// Gets the Mac-Address of the main network card
        /// </summary>
        string MacAddress { get; }
    }
}

using Telbezo.Palplus.Integration.Driver.Configuration;
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.Integration.Driver.ClientServer
{
    /// <summary>
    /// The configuration a server driver hands to a client driver: the robot's exported
    /// configuration and the address of the host to reach it at.
    /// </summary>
    public class ClientConfiguration
    {
        private readonly string configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientConfiguration" /> class.
        /// </summary>
        /// <param name="configuration">The text of the robot's exported configuration.</param>
        /// <param name="hostAddress">The address of the host.</param>
        public ClientConfiguration(string configuration, PalRemoteAddress hostAddress)
        {
            this.configuration = configuration;
            HostAddress = hostAddress;
        }

        /// <summary>
        /// Gets the address of the host.
        /// </summary>
        public PalRemoteAddress HostAddress { get; private set; }

        /// <summary>
        /// Loads the configuration into the offline machine.
        /// </summary>
        internal void LoadMachineData(IMachineOfflineService offlineService)
        {
            using (var stream = configuration.ToTextStream())
            {
                OfflineControlConfiguration.LoadMachineDataFromStream(offlineService, stream);
            }
        }
    }
}

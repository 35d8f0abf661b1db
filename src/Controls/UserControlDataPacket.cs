using Telbezo.Palplus.Integration.Driver.DataExchange;

namespace Telbezo.Palplus.Integration.Driver.Controls
{
    /// <summary>
    /// A data package carrying a configuration, e.g. a
    /// <see cref="ClientServer.ClientConfiguration" /> for a client driver.
    /// </summary>
    public class UserControlDataPacket : ExchangeDataPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserControlDataPacket" /> class.
        /// </summary>
        /// <param name="configuration">The configuration to carry.</param>
        public UserControlDataPacket(object configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// Gets the carried configuration.
        /// </summary>
        public object Configuration { get; private set; }
    }
}

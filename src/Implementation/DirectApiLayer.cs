using NLog;
using Telbezo.Palplus.Integration.Driver.Implementation.Direct;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    /// <summary>
    /// The direct API of a driver.
    /// </summary>
    internal class DirectApiLayer
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        internal DirectApiLayer(PalPlusDriver driver)
        {
        }

        internal PalPlusDriverDirectService DirectService { get; set; }

        /// <summary>
        /// Attaches the direct service to the layer; the service must be set first.
        /// </summary>
        internal void Attach()
        {
            logger.Debug("Attached direct service {0}", DirectService);
        }
    }
}

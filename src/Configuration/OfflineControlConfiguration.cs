using System.IO;

using Telbezo.Palplus.PalPlusApi.Offline;

namespace Telbezo.Palplus.Integration.Driver.Configuration
{
    /// <summary>
    /// Loads configurations into an offline machine.
    /// </summary>
    internal static class OfflineControlConfiguration
    {
        /// <summary>
        /// Reads the configuration in the stream into the offline machine; the stream stays open.
        /// </summary>
        /// <param name="offlineService">The offline service of the machine.</param>
        /// <param name="stream">The configuration.</param>
        internal static void LoadMachineDataFromStream(IMachineOfflineService offlineService, Stream stream)
        {
            using (var provider = new PalPlusStreamDataProvider(stream, false))
            {
                offlineService.ReadConfiguration(provider);
            }
        }
    }
}

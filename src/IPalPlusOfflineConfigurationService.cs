using System.IO;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A configuration service that works on its own offline machine, independent from the
    /// connected robot.
    /// </summary>
    public interface IPalPlusOfflineConfigurationService : IPalPlusConfigurationService
    {
        /// <summary>
        /// Reads a configuration into the offline machine and loads its modules.
        /// </summary>
        /// <param name="configurationStream">The configuration; it stays open.</param>
        void LoadConfiguration(Stream configurationStream);
    }
}

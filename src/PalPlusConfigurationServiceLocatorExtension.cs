using PalPlusInternal = Telbezo.Palplus.Integration.Driver.Implementation;


namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Provides extensions for the access of the <see cref="IPalPlusConfigurationService"/> using the service locator.
    /// </summary>
    public static class PalPlusConfigurationServiceLocatorExtension
    {
        /// <summary>
        /// Uses the given service locator to get the configuration service.
        /// </summary>
        /// <param name="locator">The service locator to use for configuration service retrieval.</param>
        public static IPalPlusConfigurationService GetConfigurationService (this IServiceLocator locator)
        {
            // Thin wrapper over GetService; what comes back when no configuration service is
            // registered depends on the locator.
            return locator.GetService<IPalPlusConfigurationService> ();
        }
    }
}

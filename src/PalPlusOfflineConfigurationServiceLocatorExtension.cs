namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Provides extensions for the access of the <see cref="IPalPlusOfflineConfigurationService"/> using the service locator.
    /// </summary>
    public static class PalPlusOfflineConfigurationServiceLocatorExtension
    {
        /// <summary>
        /// Uses the given service locator to get the configuration service.
        /// </summary>
        /// <param name="locator">The service locator to use for configuration service retrieval.</param>
        public static IPalPlusOfflineConfigurationService GetOfflineConfigurationService (this IServiceLocator locator)
        {
            // Thin wrapper over GetService; what comes back when no offline configuration service
            // is registered depends on the locator.
            return locator.GetService<IPalPlusOfflineConfigurationService> ();
        }
    }
}

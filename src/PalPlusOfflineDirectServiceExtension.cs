using Telbezo.Palplus.Integration.Driver.Direct;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Provides extensions for the access of the <see cref="IPalPlusOfflineDirectService"/> in an <see cref="IPalPlusDriver"/>.
    /// </summary>
    public static class PalPlusOfflineDirectServiceExtension
    {
        /// <summary>
        /// Gets the offline direct execution service from the given service locator.
        /// </summary>
        /// <param name="locator">The service locator to use for service retrieval.</param>
        public static IPalPlusOfflineDirectService GetOfflineDirectExecutionService (this IServiceLocator locator)
        {
            // Thin wrapper over GetService; what comes back when no offline direct service is
            // registered depends on the locator.
            return locator.GetService<IPalPlusOfflineDirectService> ();
        }
    }
}

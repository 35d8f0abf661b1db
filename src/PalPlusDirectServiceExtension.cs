using Telbezo.Palplus.Integration.Driver.Direct;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Provides extensions for the access of the <see cref="IPalPlusDirectService"/> in an <see cref="IPalPlusDriver"/>.
    /// </summary>
    public static class PalPlusDirectServiceExtension
    {
        /// <summary>
        /// Gets the direct execution service from the given service locator.
        /// </summary>
        /// <param name="locator">The service locator to use for service retrieval.</param>
        public static IPalPlusDirectService GetDirectExecutionService (this IServiceLocator locator)
        {
            // Thin wrapper over GetService; what comes back when no direct service is registered
            // is whatever the locator returns.
            return locator.GetService<IPalPlusDirectService> ();
        }
    }
}

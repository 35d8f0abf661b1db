using System;
using Implementation = Telbezo.Palplus.Integration.Driver.Implementation;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Provides extensions for the access of the <see cref="ParameterCollection"/> in an <see cref="IPalPlusDriver"/>.
    /// </summary>
    public static class ParamaterCollectionConfigurationServiceExtension
    {
        /// <summary>
        /// Sets the location for the object.
        /// </summary>
        /// <param name="parameters">The parameter collection to set the location.</param>
        /// <param name="position">The new position.</param>
        public static void SetLocation (this ParameterCollection parameters, ISamplePosition position)
        {
            // The keys "sampleRack" and "sampleIndex" must match those read by GetLocation. A null
            // position throws on TrayAddress after SampleLocation has already been set.
            parameters.SampleLocation = position;
            parameters.SetValue ("sampleRack", position.TrayAddress);
            parameters.SetValue ("sampleIndex", position.Index);
        }

        /// <summary>
        /// Gets the location reference from an object.
        /// </summary>
        /// <param name="parameters">The parameter collection to get the location from.</param>
        /// <param name="configurationService">The configuration service to use (normally the context configuration service).</param>
        public static ISamplePosition GetLocation (this ParameterCollection parameters, IPalPlusConfigurationService configurationService)
        {
            // A missing tray address means no location, so null is returned before the index is
            // read.
            var trayAddress = parameters.GetValue<Uri> ("sampleRack");
            if (trayAddress == null)
                return null;
            var sampleIndex = parameters.GetValue<int> ("sampleIndex");
            // The configuration service must be the library's base configuration service,
            // otherwise the cast throws.
            return ((Implementation.Configuration.PalPlusConfigurationBaseService)configurationService).GetVial (trayAddress, sampleIndex);
        }
    }
}

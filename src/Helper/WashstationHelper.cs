namespace Telbezo.Palplus.Integration.Driver.Helper
{
    using System.Collections.Generic;

    using Telbezo.Palplus.Integration.Driver.Modules;

    /// <summary>
    /// WashstationHelper class to handle washstation modules
    /// </summary>
    public class WashstationHelper : RobotBaseHelper<IWashStation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WashstationHelper"/> class. 
        /// </summary>
        /// <param name="robot">
        /// Robot containing WashstationHelper
        /// </param>
        public WashstationHelper(RobotHelper robot)
            : base(robot)
        {            
        }

        /// <summary>
        /// Gets enumerator to iterate wash station modules (IWashStation)
        /// </summary>
        /// <returns>Enumerator to iterate over wash stations</returns>
        public override IEnumerator<IWashStation> GetEnumerator()
        {
            // A new configuration query runs on every call to GetEnumerator, so each enumeration
            // sees the modules present at that moment. Nothing is cached here.
            return ConfigurationService.QueryModules<IWashStation>().GetEnumerator();
        }

        /// <summary>
        /// Gets standard wash stations
        /// </summary>
        public IEnumerable<StandardWashStation> Standard
        {
            get
            {
                // Each property access runs its own query. A caller that iterates the result twice
                // queries twice.
                return ConfigurationService.QueryModules<StandardWashStation>();
            }
        }

        /// <summary>
        /// Gets large volume wash stations
        /// </summary>
        public IEnumerable<LargeVolumeWashStation> Large
        {
            get
            {
                // Queried on every access, like Standard; the result is not kept.
                return ConfigurationService.QueryModules<LargeVolumeWashStation>();
            }            
        }

        /// <summary>
        /// Gets large volume solvent stations
        /// </summary>
        public IEnumerable<LargeVolumeSolventStation> Solvent
        {
            get
            {
                // Queried on every access, like Standard; the result is not kept.
                return ConfigurationService.QueryModules<LargeVolumeSolventStation>();
            }
        }   
    }
}

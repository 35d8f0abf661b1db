// Stand-in for the robot maker's platform: loading of an offline (exported) robot configuration.
using Telbezo.Palplus.Base.ParameterFramework;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
    /// <summary>
    /// Loads a robot configuration into the machine without a robot.
    /// </summary>
    public interface IMachineOfflineService
    {
        /// <summary>
        /// Which part of the parameters is synchronized.
        /// </summary>
        ParameterFragment SynchronizedParameterFragment { get; set; }

        /// <summary>
        /// Reads the configuration and replaces the machine's objects and system information.
        /// </summary>
        /// <exception cref="System.IO.InvalidDataException">The configuration is not valid.</exception>
        void ReadConfiguration(IPalPlusDataProvider dataProvider);
    }
}

// Stand-in for the robot maker's platform: the source of a robot configuration.
using System;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
    /// <summary>
    /// Gives the data of a robot configuration.
    /// </summary>
    public interface IPalPlusDataProvider : IDisposable
    {
        /// <summary>
        /// The configuration file's content.
        /// </summary>
        Stream ConfigurationStream { get; }
    }
}

using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Apps
{
    /// <summary>
    /// A folder holding an installation of the desktop apps, with its version.
    /// </summary>
    internal class AppsInstallLocation
    {
        /// <summary>
        /// Gets or sets the installation folder.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the installed version.
        /// </summary>
        public PalVersion Version { get; set; }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Path, Version);
        }
    }
}

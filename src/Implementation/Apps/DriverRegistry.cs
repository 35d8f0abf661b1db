using Microsoft.Win32;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Apps
{
    /// <summary>
    /// The driver's registry keys.
    /// </summary>
    internal static class DriverRegistry
    {
        private const string InstalledAppsKey = @"Software\Telbezo\PalPlus\DesktopApps";

        /// <summary>
        /// Opens the key whose values name the installed desktop apps (value name = version, value =
        /// folder); null when the key does not exist. The caller owns the key.
        /// </summary>
        internal static RegistryKey GetInstalledAppsRegistryKey()
        {
            return Registry.CurrentUser.OpenSubKey(InstalledAppsKey);
        }
    }
}

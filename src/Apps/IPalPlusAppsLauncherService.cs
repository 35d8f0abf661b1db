using System;
using System.Collections.Generic;
using Telbezo.Palplus.ActionCenter;

namespace Telbezo.Palplus.Integration.Driver.Apps
{
    /// <summary>
    /// Finds the installed PAL desktop apps that match the connected robot and starts them.
    /// Disposing closes the apps it started.
    /// </summary>
    public interface IPalPlusAppsLauncherService : IDisposable
    {
        /// <summary>
        /// Gets the address of the robot the apps are started for.
        /// </summary>
        RemoteAddress RemoteAddress { get; }

        /// <summary>
        /// Adds a folder to look for an installation in.
        /// </summary>
        /// <param name="pathToApps">An existing folder.</param>
        void AddLookupSearchPath(string pathToApps);

        /// <summary>
        /// Downloads the desktop apps setup from the robot and runs it.
        /// </summary>
        void StartDownloadAndInstallPALDesktopApps();

        /// <summary>
        /// Checks whether the installed apps match the robot's version.
        /// </summary>
        /// <param name="info">The issues found, empty if none.</param>
        bool CheckCompatibility(out string info);

        /// <summary>
        /// Starts the app with the given name.
        /// </summary>
        /// <param name="appName">The app's name (its file name without ".exe").</param>
        IPalApp Start(string appName);

        /// <summary>
        /// Tells whether the matching installation holds the app.
        /// </summary>
        bool IsAppAvailable(string appName);

        /// <summary>
        /// Gets the names of the apps started and not yet finished.
        /// </summary>
        IEnumerable<string> GetStartedAppNames();

        /// <summary>
        /// Tells whether the app was started and has not yet finished.
        /// </summary>
        bool IsStarted(string appName);

        /// <summary>
        /// Gets the started app with the given name, or null.
        /// </summary>
        IPalApp GetAppWithName(string appName);

        /// <summary>
        /// Closes every started app and waits until each has finished.
        /// </summary>
        void CloseAllStartedApps();
    }
}

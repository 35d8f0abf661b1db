using System;
using System.Diagnostics;
using Telbezo.Palplus.Integration.Driver.Apps;
using NLog;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Apps
{
    /// <summary>
    /// A started desktop app: the process of &lt;installation&gt;/&lt;name&gt;.exe, run with the
    /// robot's host as its argument.
    /// </summary>
    internal class PalPlusAppInfo : IPalApp
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly PalPlusAppsService service;
        private readonly Process process;

        /// <summary>
        /// Starts the app at once.
        /// </summary>
        /// <param name="service">The service that keeps the started apps.</param>
        /// <param name="appName">The app's name (its file name without ".exe").</param>
        internal PalPlusAppInfo(PalPlusAppsService service, string appName)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }

            this.service = service;
            Name = appName;

            var startInfo = new ProcessStartInfo(service.GetFilePath(appName), service.RemoteAddress.Host)
            {
                UseShellExecute = false
            };
            logger.Info("Starting app {0}: {1} {2}", appName, startInfo.FileName, startInfo.Arguments);
            process = Process.Start(startInfo);
        }

        public string Name { get; private set; }

        /// <summary>
        /// Closes the main window of the app; an app without one is killed.
        /// </summary>
        public void Close()
        {
            if (process.HasExited)
            {
                return;
            }
            if (!process.CloseMainWindow())
            {
                process.Kill();
            }
        }

        /// <summary>
        /// Waits for the app to exit, then removes it from the service's started apps.
        /// </summary>
        public void WaitForFinish()
        {
            process.WaitForExit();
            service.Remove(this);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

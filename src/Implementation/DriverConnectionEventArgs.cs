using System;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    /// <summary>
    /// Event data of the driver's connect and disconnect events.
    /// </summary>
    internal class DriverConnectionEventArgs : EventArgs
    {
        internal DriverConnectionEventArgs(bool preConnectRun)
        {
            PreConnectRun = preConnectRun;
        }

        /// <summary>
        /// Gets whether the configuration is only taken for browsing, without a real connection.
        /// </summary>
        public bool PreConnectRun { get; private set; }
    }
}

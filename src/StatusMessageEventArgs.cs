using System;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Carries the driver's new status text.
    /// </summary>
    public class StatusMessageEventArgs : EventArgs
    {
        internal StatusMessageEventArgs(string message)
        {
            Message = message;
        }

        /// <summary>
        /// Gets the status text.
        /// </summary>
        public string Message { get; private set; }
    }
}

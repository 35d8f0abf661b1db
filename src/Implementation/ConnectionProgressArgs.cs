using System;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    /// <summary>
    /// Reports the progress of a connection.
    /// </summary>
    public class ConnectionProgressArgs : EventArgs
    {
        internal ConnectionProgressArgs(string statusText, int completed, int totalTasks)
        {
            StatusText = statusText;
            Completed = completed;
            TotalTasks = totalTasks;
        }

        /// <summary>
        /// Gets the text of the current step.
        /// </summary>
        public string StatusText { get; private set; }

        /// <summary>
        /// Gets the number of completed steps.
        /// </summary>
        public int Completed { get; private set; }

        /// <summary>
        /// Gets the number of all steps.
        /// </summary>
        public int TotalTasks { get; private set; }
    }
}

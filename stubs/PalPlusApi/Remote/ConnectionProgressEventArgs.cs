// Stand-in for the robot maker's platform: the progress of making a connection.
using System;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Progress of making a connection.
    /// </summary>
    public class ConnectionProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ConnectionProgressEventArgs(string statusText, int completed, int totalTasks)
        {
            StatusText = statusText;
            Completed = completed;
            TotalTasks = totalTasks;
        }

        /// <summary>What is being done.</summary>
        public string StatusText { get; }

        /// <summary>The number of finished steps.</summary>
        public int Completed { get; }

        /// <summary>The number of all steps.</summary>
        public int TotalTasks { get; }
    }
}

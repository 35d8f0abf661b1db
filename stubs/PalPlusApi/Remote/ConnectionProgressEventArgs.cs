// Stand-in for the robot maker's platform: the progress of making a connection.
using System;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    public class ConnectionProgressEventArgs : EventArgs
    {
        public ConnectionProgressEventArgs(string statusText, int completed, int totalTasks)
        {
            StatusText = statusText;
            Completed = completed;
            TotalTasks = totalTasks;
        }

        public string StatusText { get; }

        public int Completed { get; }

        public int TotalTasks { get; }
    }
}

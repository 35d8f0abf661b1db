// Stand-in for the robot maker's platform: the event data of a sample state change.
using System;

namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// Event data of a sample state change.
    /// </summary>
    public class SampleStateChangedEventArgs : EventArgs
    {
    }
}

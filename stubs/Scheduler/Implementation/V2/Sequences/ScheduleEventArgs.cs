// Stand-in for the robot maker's platform: the event data of the schedule execution.
using System;

namespace Telbezo.Palplus.Scheduler.Implementation.V2.Sequences
{
    /// <summary>
    /// Event data of the schedule execution.
    /// </summary>
    public class ScheduleEventArgs : EventArgs
    {
    }
}

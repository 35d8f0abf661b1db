// Stand-in for the robot maker's platform: turns the robot's data logs into events.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Raises an event for each data log about a machine object.
    /// </summary>
    public interface IDataLogsToEventsMediator
    {
        /// <summary>
        /// Occurs when a data log reports a change of a machine object.
        /// </summary>
        event EventHandler<DataLogMachineObjectEventArgs> MachineObjectChangedDataLogReceive;
    }
}

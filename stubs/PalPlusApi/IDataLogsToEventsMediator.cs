// Stand-in for the robot maker's platform: turns the robot's data logs into events.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    public interface IDataLogsToEventsMediator
    {
        event EventHandler<DataLogMachineObjectEventArgs> MachineObjectChangedDataLogReceive;
    }
}

// Stand-in for the robot maker's platform: turns the in-memory robot's data logs into events.
using System;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class DataLogsToEventsMediator : IDataLogsToEventsMediator
    {
        internal DataLogsToEventsMediator(Machine machine, bool enableNotifications)
        {
            if (enableNotifications)
            {
                machine.DataLogReceived += (sender, e) => MachineObjectChangedDataLogReceive?.Invoke(this, e);
            }
        }

        public event EventHandler<DataLogMachineObjectEventArgs> MachineObjectChangedDataLogReceive;
    }
}

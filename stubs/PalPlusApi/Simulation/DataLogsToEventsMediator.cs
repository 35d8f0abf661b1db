// Stand-in for the robot maker's platform: turns the in-memory robot's data logs into events.
using System;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Raises the data logs of a <see cref="Machine"/> as events (only while notifications are enabled).
    /// </summary>
    internal class DataLogsToEventsMediator : IDataLogsToEventsMediator
    {
        internal DataLogsToEventsMediator(Machine machine, bool enableNotifications)
        {
            if (enableNotifications)
            {
                machine.DataLogReceived += (sender, e) => MachineObjectChangedDataLogReceive?.Invoke(this, e);
            }
        }

        /// <inheritdoc/>
        public event EventHandler<DataLogMachineObjectEventArgs> MachineObjectChangedDataLogReceive;
    }
}

// Stand-in for the robot maker's platform: loads configurations into the in-memory robot.
using System;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.PalPlusApi.Offline;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Loads configurations into a <see cref="Machine"/>.
    /// </summary>
    internal class MachineOfflineService : IMachineOfflineService
    {
        private readonly Machine machine;

        internal MachineOfflineService(Machine machine)
        {
            this.machine = machine;
        }

        /// <inheritdoc/>
        public ParameterFragment SynchronizedParameterFragment { get; set; }

        /// <inheritdoc/>
        public void ReadConfiguration(IPalPlusDataProvider dataProvider)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }
            machine.ReadConfiguration(dataProvider.ConfigurationStream);
        }
    }
}

// Stand-in for the robot maker's platform: loads configurations into the in-memory robot.
using System;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.PalPlusApi.Offline;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class MachineOfflineService : IMachineOfflineService
    {
        private readonly Machine machine;

        internal MachineOfflineService(Machine machine)
        {
            this.machine = machine;
        }

        public ParameterFragment SynchronizedParameterFragment { get; set; }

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

// Stand-in for the robot maker's platform: the test bench of the in-memory robot.
namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class SimulationService : ISimulationService
    {
        internal SimulationService(Machine machine)
        {
            Machine = machine;
        }

        public Machine Machine { get; }
    }
}

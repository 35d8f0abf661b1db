// Stand-in for the robot maker's platform: the test bench of the in-memory robot.
namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Gives tests the simulated <see cref="Machine"/>.
    /// </summary>
    internal class SimulationService : ISimulationService
    {
        internal SimulationService(Machine machine)
        {
            Machine = machine;
        }

        /// <inheritdoc/>
        public Machine Machine { get; }
    }
}

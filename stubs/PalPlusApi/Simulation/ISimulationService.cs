// Stand-in for the robot maker's platform: the test bench of a simulated robot.
namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Lets tests act on the simulated robot as a test bench would.
    /// </summary>
    public interface ISimulationService
    {
        /// <summary>
        /// The simulated robot.
        /// </summary>
        Machine Machine { get; }
    }
}

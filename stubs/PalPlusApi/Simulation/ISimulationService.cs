// Stand-in for the robot maker's platform: the test bench of a simulated robot.
namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    public interface ISimulationService
    {
        Machine Machine { get; }
    }
}

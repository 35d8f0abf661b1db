// Stand-in for the robot maker's platform: the execution service of the in-memory robot.
namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class MachineExecutionService : IMachineExecutionService
    {
        public void ExecutePlausibilityChecks()
        {
        }
    }
}

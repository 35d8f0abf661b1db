// Stand-in for the robot maker's platform: the execution service of the in-memory robot.
namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Execution functions of the in-memory robot.
    /// </summary>
    internal class MachineExecutionService : IMachineExecutionService
    {
        /// <summary>
        /// The in-memory robot has nothing to check.
        /// </summary>
        public void ExecutePlausibilityChecks()
        {
        }
    }
}

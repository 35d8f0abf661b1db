// Stand-in for the robot maker's platform: execution functions of the robot.
namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Execution functions of the robot.
    /// </summary>
    public interface IMachineExecutionService
    {
        /// <summary>
        /// Runs the robot's plausibility checks of its configuration.
        /// </summary>
        void ExecutePlausibilityChecks();
    }
}

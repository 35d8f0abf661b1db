// Stand-in for the robot maker's platform: execution functions of the robot.
namespace Telbezo.Palplus.PalPlusApi
{
    public interface IMachineExecutionService
    {
        void ExecutePlausibilityChecks();
    }
}

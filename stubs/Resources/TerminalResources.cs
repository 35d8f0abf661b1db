// Stand-in for the robot maker's platform: texts of the robot terminal.
namespace Telbezo.Palplus.Resources
{
    public static class TerminalResources
    {
        public static string Task_IncompleteModule => "Module {0} is incomplete.";

        public static string Task_MissingModule => "Module {0} is missing.";
    }
}

// Stand-in for the robot maker's platform: texts of the robot terminal.
namespace Telbezo.Palplus.Resources
{
    /// <summary>
    /// Texts of the robot terminal.
    /// </summary>
    public static class TerminalResources
    {
        /// <summary>"Module {0} is incomplete."</summary>
        public static string Task_IncompleteModule => "Module {0} is incomplete.";

        /// <summary>"Module {0} is missing."</summary>
        public static string Task_MissingModule => "Module {0} is missing.";
    }
}

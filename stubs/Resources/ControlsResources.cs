// Stand-in for the robot maker's platform: texts of the robot information center and the apps launcher.
namespace Telbezo.Palplus.Resources
{
    public static class ControlsResources
    {
        public static string RobotInformationCenter_Title => "Robot Information Center";

        public static string RobotInformationCenter_NotConnected => "The robot is not connected.";

        public static string RobotInformationCenter_No_current_issues_reported => "No current issues reported.";

        public static string RobotInformationCenter_Review => "Please review the reported issue{0}.";

        public static string RobotInformationCenter_ConfigurationValidation_Title => "Configuration Validation";

        public static string RobotInformationCenter_ValidateConfiguration => "Validating the configuration...";

        public static string RobotInformationCenter_ConfigurationIssues => "{0} configuration issue(s) found.";

        public static string RobotInformationCenter_ValidateApps => "Checking the installed desktop apps...";

        public static string PalPlusAppsService_CheckCompatibility_Title => "Desktop Apps Compatibility";

        public static string PalPlusAppsService_CheckCompatibility_RecomendInstall => "The installed desktop apps {1} do not match the robot version {0}. Installing the desktop apps {0} is recommended.";

        public static string PalPlusAppsService_CheckCompatibility_PleaseInstall => "Please install the desktop apps for the robot version {0}.";

        public static string PalPlusAppsService_CheckCompatibility_CanDownload => "The desktop apps {0} can be downloaded from the robot.";

        public static string PalPlusAppsService_DownloadApps => "Downloading the desktop apps {0}...";

        public static string PalPlusAppsService_DownloadAppsCannotConnect => "Cannot connect to {0} to download the desktop apps.";

        public static string PalPlusAppsService_DownloadAppsStartSetup => "Starting the desktop apps setup...";

        public static string PalPlusAppsService_DownloadAppsInstalled => "The desktop apps {0} are installed.";

        public static string PalPlusAppsService_DownloadAppsInstallCanceled => "The installation of the desktop apps was canceled.";
    }
}

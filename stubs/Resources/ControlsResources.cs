// Stand-in for the robot maker's platform: texts of the robot information center and the apps launcher.
namespace Telbezo.Palplus.Resources
{
    /// <summary>
    /// Texts of the robot information center and the apps launcher.
    /// </summary>
    public static class ControlsResources
    {
        /// <summary>"Robot Information Center"</summary>
        public static string RobotInformationCenter_Title => "Robot Information Center";

        /// <summary>"The robot is not connected."</summary>
        public static string RobotInformationCenter_NotConnected => "The robot is not connected.";

        /// <summary>"No current issues reported."</summary>
        public static string RobotInformationCenter_No_current_issues_reported => "No current issues reported.";

        /// <summary>"Please review the reported issue{0}."</summary>
        public static string RobotInformationCenter_Review => "Please review the reported issue{0}.";

        /// <summary>"Configuration Validation"</summary>
        public static string RobotInformationCenter_ConfigurationValidation_Title => "Configuration Validation";

        /// <summary>"Validating the configuration..."</summary>
        public static string RobotInformationCenter_ValidateConfiguration => "Validating the configuration...";

        /// <summary>"{0} configuration issue(s) found."</summary>
        public static string RobotInformationCenter_ConfigurationIssues => "{0} configuration issue(s) found.";

        /// <summary>"Checking the installed desktop apps..."</summary>
        public static string RobotInformationCenter_ValidateApps => "Checking the installed desktop apps...";

        /// <summary>"Desktop Apps Compatibility"</summary>
        public static string PalPlusAppsService_CheckCompatibility_Title => "Desktop Apps Compatibility";

        /// <summary>"The installed desktop apps {1} do not match the robot version {0}. Installing the desktop apps {0} is recommended."</summary>
        public static string PalPlusAppsService_CheckCompatibility_RecomendInstall => "The installed desktop apps {1} do not match the robot version {0}. Installing the desktop apps {0} is recommended.";

        /// <summary>"Please install the desktop apps for the robot version {0}."</summary>
        public static string PalPlusAppsService_CheckCompatibility_PleaseInstall => "Please install the desktop apps for the robot version {0}.";

        /// <summary>"The desktop apps {0} can be downloaded from the robot."</summary>
        public static string PalPlusAppsService_CheckCompatibility_CanDownload => "The desktop apps {0} can be downloaded from the robot.";

        /// <summary>"Downloading the desktop apps {0}..."</summary>
        public static string PalPlusAppsService_DownloadApps => "Downloading the desktop apps {0}...";

        /// <summary>"Cannot connect to {0} to download the desktop apps."</summary>
        public static string PalPlusAppsService_DownloadAppsCannotConnect => "Cannot connect to {0} to download the desktop apps.";

        /// <summary>"Starting the desktop apps setup..."</summary>
        public static string PalPlusAppsService_DownloadAppsStartSetup => "Starting the desktop apps setup...";

        /// <summary>"The desktop apps {0} are installed."</summary>
        public static string PalPlusAppsService_DownloadAppsInstalled => "The desktop apps {0} are installed.";

        /// <summary>"The installation of the desktop apps was canceled."</summary>
        public static string PalPlusAppsService_DownloadAppsInstallCanceled => "The installation of the desktop apps was canceled.";
    }
}

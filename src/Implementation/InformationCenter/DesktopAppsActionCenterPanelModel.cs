/*
 * Drives the information-center panel that checks desktop app compatibility on the connected robot
 * and lets the user install the apps. Validate and StartInstall both fetch the apps launcher
 * service from the driver, run the slow work on a thread-pool task and report back through
 * ErrorMessage and StatusMessage. The _showInstallButton flag is the CanExecute source of
 * InstallCommand, so each change of ShowInstallButton also re-queries the command on the center's
 * dispatcher. Dispose nulls the command, and the queued callbacks check for that before using it.
 */
using System;
using System.Waf.Applications;
using Telbezo.Palplus.Integration.Driver.Apps;
using Telbezo.Palplus.Integration.Driver.Implementation.Apps;
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.WPF;
using Telbezo.Palplus.PalPlusApi;
using System.Threading.Tasks;
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter
{
    // ReSharper disable once InconsistentNaming
    public class DesktopAppsActionCenterPanelModel : ActionCenterPanelModel, IDisposable
    {
        public PalVersion RequiredVersion;

        private bool _showInstallButton;

        public DelegateCommand InstallCommand { get; private set; }

        internal DesktopAppsActionCenterPanelModel(RobotInformationCenter center)
            : base(center)
        {
            Title = ControlsResources.PalPlusAppsService_CheckCompatibility_Title;
            // The CanExecute lambda reads the field, so the command is enabled only while
            // ShowInstallButton is true, and bound buttons see a change only after
            // RaiseCanExecuteChanged.
            InstallCommand = new DelegateCommand(StartInstall, () => _showInstallButton);
        }

        public bool ShowInstallButton
        {
            get { return _showInstallButton; }
            set
            {
                _showInstallButton = value;
                OnPropertyChanged(() => ShowInstallButton);
                // Posted through the center so RaiseCanExecuteChanged runs on the dispatcher
                // thread even when the setter is called from the install task; the null check
                // covers a callback that runs after Dispose.
                Center.BeginInvoke(() =>
                {
                    if (InstallCommand != null)
                        InstallCommand.RaiseCanExecuteChanged();
                });
            }
        }

        public void StartInstall()
        {
            if (!Driver.IsConnected)
            {
                ErrorMessage = "Not connected!";
                return;
            }
            // Both buttons are hidden while the install runs and turned back on in the finally
            // block, whether the install succeeds or throws.
            ShowInstallButton = false;
            ShowValidateButton = false;
            var apps = (PalPlusAppsService)Driver.Services.GetService<IPalPlusAppsLauncherService>();
            ErrorMessage = null;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    apps.StartDownloadAndInstallPALDesktopApps();
                }
                catch (Exception ex)
                {
                    ErrorMessage = ex.Message;
                }
                finally
                {
                    ShowValidateButton = true;
                    ShowInstallButton = true;
                }
            });
        }

        public override void Validate(bool quickValidate)
        {
            if (!Driver.IsConnected)
            {
                // Not connected
                ErrorMessage = ControlsResources.RobotInformationCenter_NotConnected;
                return;
            }

            var apps = (PalPlusAppsService)Driver.Services.GetService<IPalPlusAppsLauncherService>();
            // The cast yields null when the driver has no such service, so this returns early with
            // an error instead of starting the task.
            if (apps == null)
            {
                ErrorMessage = "No IPalPlusAppsLauncherService";
                return;
            }
            StatusMessage = ControlsResources.RobotInformationCenter_ValidateApps;
            ErrorMessage = null;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    StatusMessage = ControlsResources.RobotInformationCenter_ValidateApps;
                    // A quick validation skips the installation rescan and only rechecks
                    // compatibility against the existing scan.
                    if (!quickValidate)
                        apps.ScanInstallations(false);
                    System.Threading.Thread.Sleep(500);
                    string required;
                    apps.CheckCompatibility(out required);
                    
                    // The command is re-queried on the dispatcher thread after the check.
                    Center.BeginInvoke(() =>
                    {
                        if (InstallCommand != null)
                        {
                            InstallCommand.RaiseCanExecuteChanged();
                        }
                    });
                    StatusMessage = null;
                    ErrorMessage = null;
                }
                catch (Exception ex)
                {
                    ErrorMessage = ex.Message;
                }
            });
        }

        /// <summary>
        /// The command is nulled after disposal so queued RaiseCanExecuteChanged callbacks skip it;
        /// base disposal runs last.
        /// </summary>
        public override void Dispose()
        {
            if (InstallCommand != null)
            {
                InstallCommand.Dispose();
            }
            InstallCommand = null;
            base.Dispose();
        }
    }
}

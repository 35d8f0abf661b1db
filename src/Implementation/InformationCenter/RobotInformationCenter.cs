/*
 * Central view model of the robot information center: it owns the desktop-apps and
 * pending-messages panel models, tracks connection state and summarises panel issues in
 * CenterMessage. UI work goes through Invoke or BeginInvoke, which run inline on the thread that
 * created the center and otherwise marshal to its dispatcher. The tray form is created lazily on
 * first access unless the icon mode is NeverShown, and icon visibility follows that mode and the
 * panels' HasIssues. Connect and Disconnect reset the panels and title, while Dispose sets a flag
 * that queued callbacks check and then tears down the form and panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using Telbezo.Palplus.Integration.Driver.Controls;
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.Forms;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.Resources;
using IContainer = System.ComponentModel.IContainer;
using ContextMenuStrip = Telbezo.Palplus.Integration.Controls.Base.ContextMenuStrip;
using Message = Telbezo.Palplus.Integration.Driver.Message;
using MessageId = Telbezo.Palplus.Integration.Driver.MessageId;
using MessageObjectParameter = Telbezo.Palplus.Integration.Driver.MessageObjectParameter;
using MessageParameter = Telbezo.Palplus.Integration.Driver.MessageParameter;
using Keys = System.Windows.Forms.Keys;
using ToolStripMenuItem = Telbezo.Palplus.Integration.Controls.Base.ToolStripMenuItem;

namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter
{
    public class RobotInformationCenter : ViewModelBase, IDisposable
    {
        private readonly Dispatcher _dispatcher;
        private string _title = ControlsResources.RobotInformationCenter_Title;
        private string _status;
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The name of the panel displaying the installed Desktop App versions.
        /// </summary>
        public static string DesktopAppsInformationPanel
        {
            get { return ControlsResources.PalPlusAppsService_CheckCompatibility_Title; }
        }

        /// <summary>
        /// The name of the panel displaying pending messages.
        /// </summary>
        public static string PendingMessagesInformationPanel
        {
            get { return ControlsResources.RobotInformationCenter_ConfigurationValidation_Title; }
        }

        internal PalPlusDriver Driver { get; private set; }

        private InformationCenterForm _informationCenterForm;
        private bool _isConnected;
        private bool _isDisposed;

        internal RobotInformationCenterIconMode ShowDesktopInformationCenterIcon { get; set; }

        public DesktopAppsActionCenterPanelModel DesktopAppsModel { get; set; }
        public PendingMessagesCenterPanelModel PendingMessagesModel { get; set; }

        #region PanelModels
        /// <summary>
        /// Yields the desktop-apps panel before the pending-messages panel and skips either when
        /// null, so after Dispose the sequence is empty.
        /// </summary>
        public IEnumerable<ActionCenterPanelModel> PanelModels
        {
            get
            {
                if (DesktopAppsModel != null)
                    yield return DesktopAppsModel;
                if (PendingMessagesModel != null)
                    yield return PendingMessagesModel;
            }
        }

        #endregion

        #region CenterMessage
        public string CenterMessage
        {
            get
            {
                if (!IsConnected)
                {
                    return ControlsResources.RobotInformationCenter_NotConnected;
                }
                // Counts panels, not messages: many messages in one panel still count as one
                // issue. Example: only the desktop panel reporting issues gives 1 and the Review
                // format with an empty argument; both panels give 2 and the format with "s".
                int issues = PanelModels.Count(p => p.HasIssues);
                if (issues == 0)
                {
                    return ControlsResources.RobotInformationCenter_No_current_issues_reported;
                }
                return issues == 1 ?
                    string.Format(ControlsResources.RobotInformationCenter_Review, string.Empty) :
                    string.Format(ControlsResources.RobotInformationCenter_Review, "s");
            }
        }

        #endregion

        #region CenterStatus
        public string CenterStatus
        {
            get { return _status; }
            set
            {
                _status = value;
                OnPropertyChanged(() => CenterStatus);
            }
        }
        #endregion

        #region Title
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged(() => Title);
            }
        }
        #endregion

        #region IsConnected
        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                _isConnected = value;
                OnPropertyChanged(() => IsConnected);
            }
        }
        #endregion

        internal RobotInformationCenter(PalPlusDriver driver)
        {
            Driver = driver;
            // Captures the dispatcher of the constructing thread; every UI callback below is
            // marshalled to it, so the tray form is built and updated on that thread.
            _dispatcher = Dispatcher.CurrentDispatcher;
            DesktopAppsModel = new DesktopAppsActionCenterPanelModel(this);
            PendingMessagesModel = new PendingMessagesCenterPanelModel(this);
            // No form exists yet, so the queued update returns early; icon visibility only starts
            // to change once the form has been created.
            UpdateDesktopIcon();
        }

        internal void Invoke(Action action)
        {
            // On the dispatcher thread the action runs at once; from any other thread this blocks
            // until the dispatcher has run it.
            if (_dispatcher != null && !_dispatcher.CheckAccess())
            {
                _dispatcher.Invoke(DispatcherPriority.Normal, action);
                return;
            }
            action();
        }

        internal void BeginInvoke(Action action)
        {
            // Same test as Invoke, but off the dispatcher thread the action is only queued and
            // this returns immediately; on the dispatcher thread the action still runs
            // synchronously.
            if (_dispatcher != null && !_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
                return;
            }
            action();
        }

        internal void ClearModels()
        {
            foreach (var panelModel in PanelModels)
            {
                panelModel.Clear();
            }
        }

        /// <summary>
        /// Refreshes the bound CenterMessage and re-evaluates icon visibility from the panels'
        /// current HasIssues values.
        /// </summary>
        internal void ValidateDone()
        {
            OnPropertyChanged(() => CenterMessage);
            UpdateDesktopIcon();
        }

        internal void Connect()
        {
            IsConnected = true;
            // Panels are cleared before the new title and validation so results from an earlier
            // connection do not mix with this one.
            ClearModels();
            var sysinfo = Driver.GetRobot().Configuration.SystemInformation;
            var address = Driver.Remote.ConnectedEndpointAddress;
            // With system name X and host Y the title becomes "<title text> - X (Y)", which the
            // tray tooltip also shows.
            Title = string.Format("{0} - {1} ({2})", ControlsResources.RobotInformationCenter_Title, sysinfo.SystemName, address.Host);
            // Only in client mode
            if (ShowDesktopInformationCenterIcon != RobotInformationCenterIconMode.NeverShown)
            {
                // Reading InformationCenterForm in this callback creates the form if it does not
                // exist yet; the disposed check covers a callback that runs after Dispose.
                BeginInvoke(() =>
                {
                    if (!_isDisposed)
                    {
                        InformationCenterForm.DesktopNotifyIcon.Text = Title;
                    }
                });
            }
            // Offline simulation skips validation; otherwise each panel gets a full, not quick,
            // validation.
            if (!Driver.IsOfflineSimulation)
            {
                foreach (var panelModel in PanelModels)
                {
                    panelModel.Validate(false);
                }
            }
            UpdateDesktopIcon();
        }

        internal void Disconnect()
        {
            IsConnected = false;
            ClearModels();
            Title = ControlsResources.RobotInformationCenter_Title;
            // Unlike Connect, this never creates the form; the second null check inside the
            // callback covers Dispose running before the queued action.
            if (_informationCenterForm != null)
            {
                BeginInvoke(() =>
                {
                    if (_informationCenterForm != null)
                        _informationCenterForm.DesktopNotifyIcon.Text = Title;
                });
            }
            UpdateDesktopIcon();
        }

        private InformationCenterForm InformationCenterForm
        {
            get
            {
                // After Dispose this returns null rather than building a new form.
                if (_isDisposed)
                    return null;
                if (ShowDesktopInformationCenterIcon == RobotInformationCenterIconMode.NeverShown)
                {
                    throw new Exceptions.DriverIllegalStateException("Not allowed to instanciate the InformationCenterForm in Server mode!");
                }
                if (_informationCenterForm == null)
                {
                    // Invoke rather than BeginInvoke, so the form is built on the dispatcher
                    // thread and the field is set before the getter returns it.
                    Invoke(() =>
                    {
                        _informationCenterForm = new InformationCenterForm(this);
                        var desktopNotifyIcon = _informationCenterForm.DesktopNotifyIcon;

                        var openRobotInfomationCenter = _informationCenterForm.OpenRobotInfomationCenterMenuItem;
                        openRobotInfomationCenter.Click += _infoCenter_Click;
                        openRobotInfomationCenter.Enabled = true;
                        desktopNotifyIcon.Icon = TerminalImages.RobotInformationCenter;
                        desktopNotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
                        desktopNotifyIcon.Text = ControlsResources.RobotInformationCenter_Title;
                        desktopNotifyIcon.Click += desktopNotification_Click;
                    });
                }
                return _informationCenterForm;
            }
        }

        internal void ShowInformationCenter()
        {
            if (_isDisposed)
                return;
            if (ShowDesktopInformationCenterIcon == RobotInformationCenterIconMode.NeverShown)
            {
                return;
            }
            BeginInvoke(() =>
            {
                InformationCenterForm.Show();
                InformationCenterForm.BringToFront();
            });
        }

        private void UpdateDesktopIcon()
        {
            if (_isDisposed)
                return;
            // The disposed check is repeated inside the callback because the center can be
            // disposed between queuing and running.
            BeginInvoke(() =>
            {
                if (_isDisposed)
                    return;
                // Without a form there is no icon, so nothing changes until the form is first
                // created by Connect, ShowInformationCenter or a notification.
                if (_informationCenterForm == null)
                    return;
                switch (ShowDesktopInformationCenterIcon)
                {
                    case RobotInformationCenterIconMode.NeverShown:
                        if (_informationCenterForm != null)
                            InformationCenterForm.DesktopNotifyIcon.Visible = false;
                        break;
                    case RobotInformationCenterIconMode.AlwaysShow:
                        if (_informationCenterForm != null)
                            InformationCenterForm.DesktopNotifyIcon.Visible = true;
                        break;
                    case RobotInformationCenterIconMode.ShownOnIssueOnly:
                        if (_informationCenterForm != null)
                            InformationCenterForm.DesktopNotifyIcon.Visible = PanelModels.Any(p => p.HasIssues);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            });
        }

        internal void ShowDesktopNotification(ActionCenterPanelModel panelModel)
        {
            if (_isDisposed)
            {
                return;
            }
            if (ShowDesktopInformationCenterIcon == RobotInformationCenterIconMode.NeverShown)
            {
                return;
            }
            BeginInvoke(() =>
            {
                try
                {
                    var desktopNotifyIcon = InformationCenterForm.DesktopNotifyIcon;
                    // Panels without a title or alert text get no notification and leave icon
                    // visibility unchanged, though the form has already been created by the line
                    // above.
                    if (panelModel.Title == null || panelModel.AlertMessage == null)
                        return;
                    // The icon is shown even without a balloon; UpdateDesktopIcon then runs inline
                    // on this dispatcher thread and reapplies the icon mode, which can hide it
                    // again under ShownOnIssueOnly.
                    desktopNotifyIcon.Visible = true;
                    if (panelModel.ShowPopUp)
                    {
                        // The balloon uses a 4000 ms timeout and appears only for panels whose
                        // ShowPopUp is set.
                        desktopNotifyIcon.ShowBalloonTip(4000,
                            panelModel.Title,
                            panelModel.AlertMessage,
                            System.Windows.Forms.ToolTipIcon.Warning);
                    }
                    UpdateDesktopIcon();
                }
                catch (Exception ex)
                {
                    logger.Error("Error ShowDesktopNotification!" + ex.Message);
                }
            });
        }

        void desktopNotification_Click(object sender, EventArgs e)
        {
            // Only mouse clicks carry MouseEventArgs; any other click source is ignored, and only
            // the left button opens the center.
            var args = e as System.Windows.Forms.MouseEventArgs;
            if (args == null)
                return;
            if (args.Button == System.Windows.Forms.MouseButtons.Left)
            {
                ShowInformationCenter();
            }
        }

        void _infoCenter_Click(object sender, EventArgs e)
        {
            ShowInformationCenter();
        }

        public void Dispose()
        {
            // Repeated calls return here, so teardown happens at most once.
            if (_isDisposed)
                return;
            _isDisposed = true;
            Driver = null;
            if (_informationCenterForm != null)
            {
                // The icon is captured in a local because the form field is cleared below,
                // possibly before the queued callback runs.
                var desktopNotificationIcon = _informationCenterForm.DesktopNotifyIcon;
                BeginInvoke(() =>
                {
                    desktopNotificationIcon.Click -= desktopNotification_Click;
                    desktopNotificationIcon.Visible = false;
                });
                if (_informationCenterForm != null)
                {
                    _informationCenterForm.Dispose();
                    _informationCenterForm.Parent = null;
                }
                _informationCenterForm = null;
            }

            // Panel models are disposed after the form and their properties nulled, which also
            // empties PanelModels.
            if (DesktopAppsModel != null)
                DesktopAppsModel.Dispose();
            DesktopAppsModel = null;

            if (PendingMessagesModel != null)
                PendingMessagesModel.Dispose();
            PendingMessagesModel = null;
        }
    }
}

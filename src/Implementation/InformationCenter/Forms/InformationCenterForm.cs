using System.ComponentModel;
using System.Windows.Forms;
using Telbezo.Palplus.Resources;
using ContextMenuStrip = Telbezo.Palplus.Integration.Controls.Base.ContextMenuStrip;
using ToolStripMenuItem = Telbezo.Palplus.Integration.Controls.Base.ToolStripMenuItem;

namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.Forms
{
    /// <summary>
    /// Window of the robot information center, with its tray icon. Closing it by the user only
    /// hides it; the tray icon goes with the form when it is disposed.
    /// </summary>
    internal class InformationCenterForm : Form
    {
        private readonly IContainer components = new Container();

        private readonly InformationCenterControl informationCenterControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="InformationCenterForm" /> class.
        /// </summary>
        /// <param name="center">The information center to show.</param>
        internal InformationCenterForm(RobotInformationCenter center)
        {
            SuspendLayout();

            informationCenterControl = new InformationCenterControl();
            informationCenterControl.Dock = DockStyle.Fill;
            informationCenterControl.InformationCenter = center;

            // The owner wires the item's Click to show this form.
            OpenRobotInfomationCenterMenuItem = new ToolStripMenuItem();
            OpenRobotInfomationCenterMenuItem.Text = ControlsResources.RobotInformationCenter_Title;

            var contextMenu = new ContextMenuStrip();
            contextMenu.Items.Add(OpenRobotInfomationCenterMenuItem);
            components.Add(contextMenu);

            DesktopNotifyIcon = new NotifyIcon(components);
            DesktopNotifyIcon.ContextMenuStrip = contextMenu;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(779, 762);
            Controls.Add(informationCenterControl);
            Name = "InformationCenterForm";
            Text = ControlsResources.RobotInformationCenter_Title;

            ResumeLayout(false);
        }

        /// <summary>
        /// Gets the tray icon of the information center.
        /// </summary>
        public NotifyIcon DesktopNotifyIcon { get; private set; }

        /// <summary>
        /// Gets the tray icon's menu item that opens the information center.
        /// </summary>
        public ToolStripMenuItem OpenRobotInfomationCenterMenuItem { get; private set; }

        /// <summary>
        /// A close by the user hides the form instead, so it can be opened again from the tray.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Disposes the tray icon and its menu with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

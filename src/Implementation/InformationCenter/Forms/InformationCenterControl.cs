/*
 * Windows Forms user control that hosts the WPF information-center view in an element host docked
 * to fill it, so the WPF panel can sit in a Forms window. InformationCenter, MeasureDesiredSize
 * and DesiredSize forward to the hosted WPF control. On Disposed the control drops that WPF
 * reference, disposes the host and detaches from its parent, after which the InformationCenter
 * getter returns null and its setter throws.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using Telbezo.Palplus.Integration.Controls;


namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.Forms
{
    public class InformationCenterControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        private Telbezo.Palplus.Integration.Controls.Base.ElementHost2 elementHost1;

        private WPF.InformationCenterWpfControl _wpfInformationCenterControl;

        public InformationCenterControl()
        {
            InitializeComponent();
            // Subscribed here and removed inside the handler itself, so the cleanup runs once per
            // control.
            Disposed += InformationCenterControl_Disposed;
        }

        private void InformationCenterControl_Disposed(object sender, EventArgs e)
        {
            _wpfInformationCenterControl = null;
            Disposed -= InformationCenterControl_Disposed;
            if (elementHost1 != null)
            {
                elementHost1.Dispose();
                elementHost1 = null;
            }
            Parent = null;
        }

        public RobotInformationCenter InformationCenter
        {
            get
            {
                if (_wpfInformationCenterControl == null)
                {
                    return null;
                }
                return _wpfInformationCenterControl.InformationCenter;
            }
            internal set
            {
                if (_wpfInformationCenterControl == null)
                    throw new ObjectDisposedException("The Information Center has been Disposed!");
                // Setting the center assigns the WPF control's DataContext, which the panel
                // bindings read.
                _wpfInformationCenterControl.InformationCenter = value;
            }
        }

        public void MeasureDesiredSize()
        {
            _wpfInformationCenterControl.MeasureDesiredSize();
        }

        public System.Windows.Size DesiredSize
        {
            get { return _wpfInformationCenterControl.DesiredSize; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, not on the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new Telbezo.Palplus.Integration.Controls.Base.ElementHost2();
            this._wpfInformationCenterControl = new WPF.InformationCenterWpfControl();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(779, 762);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this._wpfInformationCenterControl;

            // 
            // InformationCenterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "InformationCenterControl";
            this.Size = new System.Drawing.Size(779, 762);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Code-behind of the WPF information-center view; its DataContext is the RobotInformationCenter,
 * and MeasureDesiredSize lets the hosting Forms control read the view's natural size.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.WPF
{
    /// <summary>
    /// Interaction logic for InformationCenterWpfControl.xaml
    /// </summary>
    public partial class InformationCenterWpfControl
    {
        public InformationCenterWpfControl()
        {
            // Pre-Load controls assembly
            typeof(ControlsResources).ToString();
            InitializeComponent();
        }
        public void MeasureDesiredSize()
        {
            this.Measure(new System.Windows.Size(1, 1));
            // The 1x1 pass changes the constraint, so WPF cannot skip this unbounded measure,
            // which leaves the natural size in DesiredSize.
            this.Measure(new System.Windows.Size(double.MaxValue, double.MaxValue));
        }

        internal RobotInformationCenter InformationCenter
        {
            get { return (RobotInformationCenter)DataContext; }
            set { DataContext = value; }
        }
    }
}

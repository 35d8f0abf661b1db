/*
 * Reads and sets the pop-up visibility of the robot information center's panels through the driver
 * settings service, with each panel keyed by its title.
 */
using System.Linq;
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter;
using Telbezo.Palplus.Integration.Driver.Settings;
using Xunit;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    public class DriverSettingsTests
    {
        [Fact]
        public void PanelVisibilityIsReadAndSetByPanelTitle()
        {
            using (var driver = DirectFactory.CreateSimpleSimulationDriver(SimulationDriverTests.TestRobotFile, null))
            {
                var settings = driver.Services.GetService<IPalPlusDriverSettings>();
                var panels = settings.GetRobotInformationCenterPanels().ToList();
                // A simulation driver lists two panels in this order, and both start as
                // AutoManaged.
                Assert.Equal(new[] { RobotInformationCenter.DesktopAppsInformationPanel, RobotInformationCenter.PendingMessagesInformationPanel }, panels);

                Assert.Equal(InformationCenterPanelVisibility.AutoManaged, settings.GetRobotInformationCenterPopUpVisiblity(panels[1]));
                // Setting a known title returns true and changes only that panel.
                Assert.True(settings.SetRobotInformationCenterPopUpVisibility(panels[1], InformationCenterPanelVisibility.Never));
                Assert.Equal(InformationCenterPanelVisibility.Never, settings.GetRobotInformationCenterPopUpVisiblity(panels[1]));
                Assert.Equal(InformationCenterPanelVisibility.AutoManaged, settings.GetRobotInformationCenterPopUpVisiblity(panels[0]));
            }
        }

        [Fact]
        public void UnknownPanelReadsVisibleAndIsNotSet()
        {
            using (var driver = DirectFactory.CreateSimpleSimulationDriver(SimulationDriverTests.TestRobotFile, null))
            {
                var settings = driver.Services.GetService<IPalPlusDriverSettings>();
                // An unknown title cannot be set, so the call returns false, and reading it gives
                // Visible instead of the AutoManaged of known panels.
                Assert.False(settings.SetRobotInformationCenterPopUpVisibility("no such panel", InformationCenterPanelVisibility.Never));
                Assert.Equal(InformationCenterPanelVisibility.Visible, settings.GetRobotInformationCenterPopUpVisiblity("no such panel"));
            }
        }
    }
}

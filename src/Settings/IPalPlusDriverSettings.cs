using System.Collections.Generic;

namespace Telbezo.Palplus.Integration.Driver.Settings
{
    /// <summary>
    /// Settings of the driver: the pop-up behaviour of the robot information center's panels,
    /// looked up by panel title.
    /// </summary>
    public interface IPalPlusDriverSettings
    {
        /// <summary>
        /// Gets the titles of the information center's panels.
        /// </summary>
        IEnumerable<string> GetRobotInformationCenterPanels();

        /// <summary>
        /// Gets the pop-up visibility of a panel; Visible for an unknown title.
        /// </summary>
        /// <param name="robotInformationPanel">The panel's title.</param>
        InformationCenterPanelVisibility GetRobotInformationCenterPopUpVisiblity(string robotInformationPanel);

        /// <summary>
        /// Sets the pop-up visibility of a panel; false for an unknown title.
        /// </summary>
        /// <param name="robotInformationPanel">The panel's title.</param>
        /// <param name="visibility">The visibility.</param>
        bool SetRobotInformationCenterPopUpVisibility(string robotInformationPanel, InformationCenterPanelVisibility visibility);
    }
}

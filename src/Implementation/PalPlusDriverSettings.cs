/*
 * Reads and changes the popup visibility of the panels in a RobotInformationCenter, finding each
 * panel by exact, case-sensitive Title match. An unknown title is reported as Visible by the
 * getter, and the setter changes nothing and returns false. With duplicate titles, only the first
 * matching panel is read or changed.
 */
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter;
using Telbezo.Palplus.Integration.Driver.Settings;
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    internal class PalPlusDriverSettings : IPalPlusDriverSettings
    {
        private readonly RobotInformationCenter _robotInformationCenter;

        public PalPlusDriverSettings(RobotInformationCenter robotInformationCenter)
        {
            _robotInformationCenter = robotInformationCenter;
        }

        public IEnumerable<string> GetRobotInformationCenterPanels()
        {
            // ToList returns a snapshot of the titles; later panel changes do not show up in it.
            return _robotInformationCenter.PanelModels.Select(x => x.Title).ToList();
        }

        public InformationCenterPanelVisibility GetRobotInformationCenterPopUpVisiblity(string robotInformationPanel)
        {
            var model = _robotInformationCenter.PanelModels.FirstOrDefault(x => x.Title == robotInformationPanel);

            if (model == null)
            {
                return InformationCenterPanelVisibility.Visible;
            }
            else
            {
                return model.PanelVisibility;
            }
        }

        public bool SetRobotInformationCenterPopUpVisibility(string robotInformationPanel, InformationCenterPanelVisibility visibility)
        {
            var model = _robotInformationCenter.PanelModels.FirstOrDefault(x => x.Title == robotInformationPanel);

            if (model == null)
            {
                return false;
            }
            else
            {
                // The found panel model is changed in place, so the new visibility is visible to
                // everything holding that model.
                model.PanelVisibility = visibility;
                return true;
            }
        }
    }
}

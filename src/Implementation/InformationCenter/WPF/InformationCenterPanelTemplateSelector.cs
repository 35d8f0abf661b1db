/*
 * Chooses the panel template for each information-center item: desktop-apps panel models get
 * DesktopAppsDataTemplate, while every other item, including the pending-messages panel and null,
 * gets DefaultDataTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Palplus.Resources;
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter;
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.WPF;

namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.WPF
{
    public class InformationCenterPanelTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultDataTemplate { get; set; }
        public DataTemplate DesktopAppsDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is DesktopAppsActionCenterPanelModel)
                return DesktopAppsDataTemplate;
            return DefaultDataTemplate;
        }
    }
}

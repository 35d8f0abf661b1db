/*
 * Code-behind type for the XAML resource dictionary of panel templates; it holds only an empty
 * constructor, so all template content comes from the markup.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter;
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.WPF
{
    /// <summary>
    /// Interaction logic for InformationCenterPanelTemplates.xaml
    /// </summary>
    public partial class InformationCenterPanelTemplates : ResourceDictionary
    {
        public InformationCenterPanelTemplates()
        {
        }
    }
}

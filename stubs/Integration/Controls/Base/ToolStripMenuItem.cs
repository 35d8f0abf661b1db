// Stand-in for the robot maker's platform: the menu item of its controls.
namespace Telbezo.Palplus.Integration.Controls.Base
{
    /// <summary>
    /// A Windows Forms menu item.
    /// </summary>
    public class ToolStripMenuItem : System.Windows.Forms.ToolStripMenuItem
    {
    }
}

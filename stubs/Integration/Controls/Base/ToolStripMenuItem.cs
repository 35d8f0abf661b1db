// Stand-in for the robot maker's platform: the menu item of its controls.
namespace Telbezo.Palplus.Integration.Controls.Base
{
    public class ToolStripMenuItem : System.Windows.Forms.ToolStripMenuItem
    {
    }
}

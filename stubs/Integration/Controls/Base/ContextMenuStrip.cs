// Stand-in for the robot maker's platform: the context menu of its controls.
namespace Telbezo.Palplus.Integration.Controls.Base
{
    public class ContextMenuStrip : System.Windows.Forms.ContextMenuStrip
    {
    }
}

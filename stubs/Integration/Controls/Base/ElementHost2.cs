// Stand-in for the robot maker's platform: the Windows Forms host for WPF controls.
namespace Telbezo.Palplus.Integration.Controls.Base
{
    public class ElementHost2 : System.Windows.Forms.Integration.ElementHost
    {
    }
}

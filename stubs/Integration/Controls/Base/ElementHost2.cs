// Stand-in for the robot maker's platform: the Windows Forms host for WPF controls.
namespace Telbezo.Palplus.Integration.Controls.Base
{
    /// <summary>
    /// Hosts a WPF element in Windows Forms.
    /// </summary>
    public class ElementHost2 : System.Windows.Forms.Integration.ElementHost
    {
    }
}

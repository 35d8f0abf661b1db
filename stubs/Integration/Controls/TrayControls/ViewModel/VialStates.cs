// Stand-in for the robot maker's platform: the state of a vial in the tray view.
namespace Telbezo.Palplus.Integration.Controls.TrayControls.ViewModel
{
    public enum VialStates
    {
        Inactive,
        Waiting,
        Running,
        Success,
        Error
    }
}

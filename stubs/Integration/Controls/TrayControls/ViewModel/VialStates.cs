// Stand-in for the robot maker's platform: the state of a vial in the tray view.
namespace Telbezo.Palplus.Integration.Controls.TrayControls.ViewModel
{
    /// <summary>
    /// The state of a vial in the tray view.
    /// </summary>
    public enum VialStates
    {
        /// <summary>No job runs on the vial.</summary>
        Inactive,
        /// <summary>A job for the vial is queued.</summary>
        Waiting,
        /// <summary>A job for the vial runs.</summary>
        Running,
        /// <summary>The job finished successfully.</summary>
        Success,
        /// <summary>The job failed.</summary>
        Error
    }
}

namespace Telbezo.Palplus.Integration.Driver.Settings
{
    /// <summary>
    /// When a panel of the robot information center pops up.
    /// </summary>
    public enum InformationCenterPanelVisibility
    {
        /// <summary>
        /// Always shown.
        /// </summary>
        Visible,

        /// <summary>
        /// Pops up whenever the panel has something to report.
        /// </summary>
        AutoManaged,

        /// <summary>
        /// Pops up only for critical issues and errors.
        /// </summary>
        AutoManagedIfCriticalOrError,

        /// <summary>
        /// Never pops up.
        /// </summary>
        Never
    }
}

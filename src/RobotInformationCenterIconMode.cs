namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// When the robot information center's icon shows in the desktop's notification area.
    /// </summary>
    public enum RobotInformationCenterIconMode
    {
        /// <summary>
        /// Never; the information center has no window (server drivers).
        /// </summary>
        NeverShown,

        /// <summary>
        /// While at least one panel reports issues.
        /// </summary>
        ShownOnIssueOnly,

        /// <summary>
        /// Always.
        /// </summary>
        AlwaysShow
    }
}

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// The role a driver registers with on the robot when it connects.
    /// </summary>
    public enum ClientRole
    {
        /// <summary>
        /// A client of the robot.
        /// </summary>
        Client
    }
}

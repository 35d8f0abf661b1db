namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    /// <summary>
    /// The role a script driver holds on the robot.
    /// </summary>
    internal class ScriptLocking
    {
        /// <summary>
        /// Gets the role the driver connected with.
        /// </summary>
        internal string RoleName { get; set; }
    }
}

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Gives access to the robot of a driver.
    /// </summary>
    public interface IRobotHelper
    {
        /// <summary>
        /// Gets the configuration service of the driver.
        /// </summary>
        IPalPlusConfigurationService Configuration { get; }
    }
}

using Telbezo.Palplus.Integration.Driver.Implementation;

namespace Telbezo.Palplus.Integration.Driver.Helper
{
    /// <summary>
    /// Gives access to the robot of a driver.
    /// </summary>
    public class RobotHelper : IRobotHelper
    {
        private readonly PalPlusDriver driver;

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotHelper"/> class.
        /// </summary>
        /// <param name="driver">The driver of the robot.</param>
        internal RobotHelper(PalPlusDriver driver)
        {
            this.driver = driver;
        }

        /// <summary>
        /// Gets the configuration service of the driver.
        /// </summary>
        public IPalPlusConfigurationService Configuration
        {
            get { return driver.Services.GetConfigurationService(); }
        }
    }
}

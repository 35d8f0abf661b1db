using PalPlusDriverImplementation = Telbezo.Palplus.Integration.Driver.Implementation.PalPlusDriver;
using IRobotHelper = Telbezo.Palplus.Integration.Driver.IRobotHelper;
using IPalPlusDriver = Telbezo.Palplus.Integration.Driver.IPalPlusDriver;


namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Provides extensions for the access of the <see cref="IRobotHelper"/> in an <see cref="IPalPlusDriver"/>.
    /// </summary>
    public static class RobotHelperExtension
    {
        /// <summary>
        /// Gets the robot from the given driver.
        /// </summary>
        /// <param name="driver">The driver to get the robot from.</param>
        public static IRobotHelper GetRobot (this IPalPlusDriver driver)
        {
            // Works only for drivers created by this library: any other IPalPlusDriver
            // implementation makes the cast throw InvalidCastException.
            return ((PalPlusDriverImplementation)driver).Robot;
        }
    }
}

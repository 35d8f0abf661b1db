// Stand-in for the robot maker's platform: the error raised when a robot setting is not static because the robot uses DHCP.
namespace Telbezo.Palplus.Base.Exceptions
{
    /// <summary>
    /// Raised when a static network setting is read while the robot uses DHCP.
    /// </summary>
    public class OfflineException : PalException
    {
        /// <summary>
        /// Initializes a new instance with a message.
        /// </summary>
        public OfflineException(string message) : base(message)
        {
        }
    }
}

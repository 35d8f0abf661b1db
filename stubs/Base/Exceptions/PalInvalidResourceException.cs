// Stand-in for the robot maker's platform: the error raised when a resource of the robot is not valid or cannot be acquired.
namespace Telbezo.Palplus.Base.Exceptions
{
    /// <summary>
    /// Raised when a resource of the robot is not valid or cannot be acquired.
    /// </summary>
    public class PalInvalidResourceException : PalException
    {
        /// <summary>
        /// Initializes a new instance with a message.
        /// </summary>
        public PalInvalidResourceException(string message) : base(message)
        {
        }
    }
}

// Stand-in for the robot maker's platform: the error raised when a value of the robot is not of the expected type.
namespace Telbezo.Palplus.Base.Exceptions
{
    /// <summary>
    /// Raised when a value of the robot is not of the expected type, e.g. not an IPv4 address.
    /// </summary>
    public class WrongObjectTypeException : PalException
    {
        /// <summary>
        /// Initializes a new instance with a message.
        /// </summary>
        public WrongObjectTypeException(string message) : base(message)
        {
        }
    }
}

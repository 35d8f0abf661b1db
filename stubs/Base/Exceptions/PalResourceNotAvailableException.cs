// Stand-in for the robot maker's platform: the error raised when a resource or service is not available.
namespace Telbezo.Palplus.Base.Exceptions
{
    /// <summary>
    /// Raised when a resource or service is not available.
    /// </summary>
    public class PalResourceNotAvailableException : PalException
    {
        /// <summary>
        /// Initializes a new instance with a message.
        /// </summary>
        public PalResourceNotAvailableException(string message) : base(message)
        {
        }
    }
}

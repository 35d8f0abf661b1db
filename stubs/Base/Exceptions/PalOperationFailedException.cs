// Stand-in for the robot maker's platform: the error raised when an operation on the robot failed.
namespace Telbezo.Palplus.Base.Exceptions
{
    /// <summary>
    /// Raised when an operation on the robot failed.
    /// </summary>
    public class PalOperationFailedException : PalException
    {
        /// <summary>
        /// Initializes a new instance with a message.
        /// </summary>
        public PalOperationFailedException(string message) : base(message)
        {
        }
    }
}

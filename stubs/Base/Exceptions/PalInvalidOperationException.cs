// Stand-in for the robot maker's platform: the error raised when the operation is not allowed in the robot's current state.
namespace Telbezo.Palplus.Base.Exceptions
{
    /// <summary>
    /// Raised when the operation is not allowed in the robot's current state.
    /// </summary>
    public class PalInvalidOperationException : PalException
    {
        /// <summary>
        /// Initializes a new instance with a message.
        /// </summary>
        public PalInvalidOperationException(string message) : base(message)
        {
        }
    }
}

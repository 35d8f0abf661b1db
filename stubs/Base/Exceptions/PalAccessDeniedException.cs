// Stand-in for the robot maker's platform: the error raised when the robot denied access to a resource.
namespace Telbezo.Palplus.Base.Exceptions
{
    /// <summary>
    /// Raised when the robot denied access to a resource.
    /// </summary>
    public class PalAccessDeniedException : PalException
    {
        /// <summary>
        /// Initializes a new instance with a message.
        /// </summary>
        public PalAccessDeniedException(string message) : base(message)
        {
        }
    }
}

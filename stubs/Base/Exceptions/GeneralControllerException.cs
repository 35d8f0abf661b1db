// Stand-in for the robot maker's platform: the error raised when the robot's controller could not give a value.
using System;

namespace Telbezo.Palplus.Base.Exceptions
{
    /// <summary>
    /// Raised when the robot's controller could not give a value.
    /// </summary>
    public class GeneralControllerException : PalException
    {
        /// <summary>
        /// Initializes a new instance with a message and the causing exception (may be null).
        /// </summary>
        public GeneralControllerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

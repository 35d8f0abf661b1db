// Stand-in for the robot maker's platform: the base exception of the platform.
using System;

namespace Telbezo.Palplus.Base.Exceptions
{
    /// <summary>
    /// Base class of the errors the platform reports.
    /// </summary>
    public class PalException : Exception
    {
        /// <summary>
        /// Initializes a new instance with a message.
        /// </summary>
        public PalException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance with a message and the causing exception.
        /// </summary>
        public PalException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

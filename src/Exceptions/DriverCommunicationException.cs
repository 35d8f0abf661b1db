using System;

namespace Telbezo.Palplus.Integration.Driver.Exceptions
{
    /// <summary>
    /// Thrown when the communication with the robot fails.
    /// </summary>
    public class DriverCommunicationException : DriverException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverCommunicationException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The cause.</param>
        public DriverCommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

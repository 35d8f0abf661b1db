using System;

namespace Telbezo.Palplus.Integration.Driver.Exceptions
{
    /// <summary>
    /// Thrown when the robot could not carry out an operation.
    /// </summary>
    public class DriverOperationFailedException : DriverException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverOperationFailedException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The cause.</param>
        public DriverOperationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

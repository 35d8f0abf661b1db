using System;

namespace Telbezo.Palplus.Integration.Driver.Exceptions
{
    /// <summary>
    /// Base of the exceptions the driver throws.
    /// </summary>
    public class DriverException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public DriverException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The cause.</param>
        public DriverException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Combines a text with the message of an exception, e.g. "Internal Error! Out of range".
        /// A null or empty text gives the exception's message alone.
        /// </summary>
        /// <param name="message">The leading text (may be null).</param>
        /// <param name="exception">The exception whose message follows the text (may be null).</param>
        public static string GetMessage(string message, Exception exception)
        {
            var exceptionMessage = exception == null ? null : exception.Message;
            if (string.IsNullOrEmpty(message))
            {
                return exceptionMessage ?? string.Empty;
            }
            if (string.IsNullOrEmpty(exceptionMessage))
            {
                return message;
            }
            return message + " " + exceptionMessage;
        }

        /// <summary>
        /// Gives the message of an exception.
        /// </summary>
        /// <param name="exception">The exception (may be null).</param>
        public static string GetMessage(Exception exception)
        {
            return GetMessage(null, exception);
        }
    }
}

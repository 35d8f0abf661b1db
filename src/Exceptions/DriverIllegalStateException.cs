namespace Telbezo.Palplus.Integration.Driver.Exceptions
{
    /// <summary>
    /// Thrown when an operation is not allowed in the driver's current state.
    /// </summary>
    public class DriverIllegalStateException : DriverException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverIllegalStateException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public DriverIllegalStateException(string message)
            : base(message)
        {
        }
    }
}

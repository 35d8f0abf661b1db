namespace Telbezo.Palplus.Integration.Driver.Exceptions
{
    /// <summary>
    /// Thrown when a resource the caller asked for is not available.
    /// </summary>
    public class DriverResourceNotAvaiableException : DriverException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverResourceNotAvaiableException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public DriverResourceNotAvaiableException(string message)
            : base(message)
        {
        }
    }
}

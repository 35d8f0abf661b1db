namespace Telbezo.Palplus.Integration.Driver.Exceptions
{
    /// <summary>
    /// An error the robot reported while running a job.
    /// </summary>
    public interface IDriverRuntimeError
    {
        /// <summary>
        /// Gets the robot's error code.
        /// </summary>
        int Code { get; }

        /// <summary>
        /// Gets the key of the error text.
        /// </summary>
        string LocalizationKey { get; }

        /// <summary>
        /// Gets the localized error text.
        /// </summary>
        string Message { get; }
    }
}

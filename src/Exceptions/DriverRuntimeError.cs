namespace Telbezo.Palplus.Integration.Driver.Exceptions
{
    /// <summary>
    /// An error the robot reported while running a job, with its localized text.
    /// </summary>
    internal class DriverRuntimeError : IDriverRuntimeError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverRuntimeError" /> class.
        /// </summary>
        /// <param name="code">The robot's error code.</param>
        /// <param name="localizationKey">The key of the error text.</param>
        /// <param name="localizedMessage">The localized error text.</param>
        internal DriverRuntimeError(int code, string localizationKey, string localizedMessage)
        {
            Code = code;
            LocalizationKey = localizationKey;
            Message = localizedMessage;
        }

        public int Code { get; private set; }

        public string LocalizationKey { get; private set; }

        public string Message { get; private set; }

        /// <summary>
        /// The message with the code, e.g. "Vial not found (Error 1203)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} (Error {1})", Message, Code);
        }
    }
}

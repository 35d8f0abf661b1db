// Stand-in for the robot maker's platform: an error of a sample execution.
namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// An error of a sample execution.
    /// </summary>
    public class ExecutionError
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ExecutionError(int code, string localizationKey, object[] localizationArguments)
        {
            Code = code;
            LocalizationKey = localizationKey;
            LocalizationArguments = localizationArguments;
        }

        /// <summary>The error code.</summary>
        public int Code { get; }

        /// <summary>The key of the message text.</summary>
        public string LocalizationKey { get; }

        /// <summary>The arguments of the message text.</summary>
        public object[] LocalizationArguments { get; }
    }
}

// Stand-in for the robot maker's platform: an error of a sample execution.
namespace Telbezo.Palplus.SampleLibrary
{
    public class ExecutionError
    {
        public ExecutionError(int code, string localizationKey, object[] localizationArguments)
        {
            Code = code;
            LocalizationKey = localizationKey;
            LocalizationArguments = localizationArguments;
        }

        public int Code { get; }

        public string LocalizationKey { get; }

        public object[] LocalizationArguments { get; }
    }
}

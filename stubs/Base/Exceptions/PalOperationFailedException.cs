// Stand-in for the robot maker's platform: the error raised when an operation on the robot failed.
namespace Telbezo.Palplus.Base.Exceptions
{
    public class PalOperationFailedException : PalException
    {
        public PalOperationFailedException(string message) : base(message)
        {
        }
    }
}

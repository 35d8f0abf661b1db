// Stand-in for the robot maker's platform: the error raised when the operation is not allowed in the robot's current state.
namespace Telbezo.Palplus.Base.Exceptions
{
    public class PalInvalidOperationException : PalException
    {
        public PalInvalidOperationException(string message) : base(message)
        {
        }
    }
}

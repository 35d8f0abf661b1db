// Stand-in for the robot maker's platform: the error raised when a resource of the robot is not valid or cannot be acquired.
namespace Telbezo.Palplus.Base.Exceptions
{
    public class PalInvalidResourceException : PalException
    {
        public PalInvalidResourceException(string message) : base(message)
        {
        }
    }
}

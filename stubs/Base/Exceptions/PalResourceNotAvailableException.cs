// Stand-in for the robot maker's platform: the error raised when a resource or service is not available.
namespace Telbezo.Palplus.Base.Exceptions
{
    public class PalResourceNotAvailableException : PalException
    {
        public PalResourceNotAvailableException(string message) : base(message)
        {
        }
    }
}

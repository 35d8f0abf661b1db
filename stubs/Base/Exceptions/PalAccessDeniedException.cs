// Stand-in for the robot maker's platform: the error raised when the robot denied access to a resource.
namespace Telbezo.Palplus.Base.Exceptions
{
    public class PalAccessDeniedException : PalException
    {
        public PalAccessDeniedException(string message) : base(message)
        {
        }
    }
}

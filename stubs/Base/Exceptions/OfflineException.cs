// Stand-in for the robot maker's platform: the error raised when a robot setting is not static because the robot uses DHCP.
namespace Telbezo.Palplus.Base.Exceptions
{
    public class OfflineException : PalException
    {
        public OfflineException(string message) : base(message)
        {
        }
    }
}

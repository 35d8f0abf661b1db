// Stand-in for the robot maker's platform: the severity of a message.
namespace Telbezo.Palplus.Resources
{
    public enum MessageSeverity
    {
        Critical,
        Error,
        Warning
    }
}

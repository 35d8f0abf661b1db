// Stand-in for the robot maker's platform: a system message of the robot.
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Base.Messaging
{
    public interface ISystemMessage
    {
        MessageSeverity MessageSeverity { get; }

        string GetLocalizedMessage();
    }
}

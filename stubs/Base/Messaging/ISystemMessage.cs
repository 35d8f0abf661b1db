// Stand-in for the robot maker's platform: a system message of the robot.
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Base.Messaging
{
    /// <summary>
    /// A message the robot reports about its state.
    /// </summary>
    public interface ISystemMessage
    {
        /// <summary>
        /// The severity of the message.
        /// </summary>
        MessageSeverity MessageSeverity { get; }

        /// <summary>
        /// Returns the message text.
        /// </summary>
        string GetLocalizedMessage();
    }
}

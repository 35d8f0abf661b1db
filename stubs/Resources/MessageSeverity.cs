// Stand-in for the robot maker's platform: the severity of a message.
namespace Telbezo.Palplus.Resources
{
    /// <summary>
    /// The severity of a message.
    /// </summary>
    public enum MessageSeverity
    {
        /// <summary>The robot cannot work.</summary>
        Critical,
        /// <summary>An error.</summary>
        Error,
        /// <summary>A warning.</summary>
        Warning
    }
}

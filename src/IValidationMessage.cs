using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A message found while validating the configuration.
    /// </summary>
    public interface IValidationMessage
    {
        /// <summary>
        /// Gets the id of the message kind, or null.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the name of the message kind, or null.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the text of the message.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Gets the severity of the message.
        /// </summary>
        MessageSeverity Severity { get; }
    }
}

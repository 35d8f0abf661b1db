using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A message found while validating the configuration.
    /// </summary>
    internal class ValidationMessage : IValidationMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationMessage"/> class.
        /// </summary>
        /// <param name="id">The id of the message kind, or null.</param>
        /// <param name="name">The name of the message kind, or null.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="severity">The severity.</param>
        internal ValidationMessage(string id, string name, string message, MessageSeverity severity)
        {
            Id = id;
            Name = name;
            Message = message;
            Severity = severity;
        }

        /// <summary>
        /// Gets the id of the message kind, or null.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the name of the message kind, or null.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the text of the message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the severity of the message.
        /// </summary>
        public MessageSeverity Severity { get; private set; }
    }
}

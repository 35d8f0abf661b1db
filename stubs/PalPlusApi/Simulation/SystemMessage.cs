// Stand-in for the robot: a system message that the in-memory robot's configuration holds.
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal sealed class SystemMessage : ISystemMessage
    {
        private readonly string text;

        internal SystemMessage(MessageSeverity severity, string text)
        {
            MessageSeverity = severity;
            this.text = text;
        }

        public MessageSeverity MessageSeverity { get; }

        public string GetLocalizedMessage()
        {
            return text;
        }
    }
}

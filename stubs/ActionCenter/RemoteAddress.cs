// Stand-in for the robot maker's platform: the address of a robot as the action center shows it.
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.ActionCenter
{
    /// <summary>
    /// Address of a robot (host and port) for the action center.
    /// </summary>
    public class RemoteAddress
    {
        /// <summary>
        /// Initializes a new instance from a remote address.
        /// </summary>
        public RemoteAddress(PalRemoteAddress address)
        {
            if (address != null)
            {
                Host = address.Host;
                Port = address.Port;
            }
        }

        /// <summary>
        /// The host name or IP address.
        /// </summary>
        public string Host { get; }

        /// <summary>
        /// The TCP port.
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// Returns "host:port".
        /// </summary>
        public override string ToString()
        {
            return Host + ":" + Port;
        }
    }
}

// Stand-in for the robot maker's platform: the address of a robot as the action center shows it.
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.ActionCenter
{
    public class RemoteAddress
    {
        public RemoteAddress(PalRemoteAddress address)
        {
            if (address != null)
            {
                Host = address.Host;
                Port = address.Port;
            }
        }

        public string Host { get; }

        public int Port { get; }

        public override string ToString()
        {
            return Host + ":" + Port;
        }
    }
}

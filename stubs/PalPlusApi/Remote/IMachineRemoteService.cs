// Stand-in for the robot maker's platform: the connection to a robot.
using System;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    public interface IMachineRemoteService
    {
        event EventHandler<ConnectionProgressEventArgs> ConnectionProgressUpdated;

        bool IsConnected { get; }

        ChannelState ChannelState { get; }

        ConnectionState ConnectionState { get; }

        bool AutoReconnect { get; set; }

        Uri ConnectedEndpoint { get; }

        Guid ClientId { get; }

        void Connect(string host, int port, string role);

        void Disconnect();

        ClientCheckResult CheckAvailability(string host, int port, string role, out string information);

        void Recover(Guid clientId);

        Stream GetConfiguration(string host, int port);
    }
}

// Stand-in for the robot maker's platform: the connection to a robot.
using System;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// The connection of a client to a robot.
    /// </summary>
    public interface IMachineRemoteService
    {
        /// <summary>
        /// Occurs while a connection is being made.
        /// </summary>
        event EventHandler<ConnectionProgressEventArgs> ConnectionProgressUpdated;

        /// <summary>Whether the client is connected.</summary>
        bool IsConnected { get; }

        /// <summary>The state of the channel to the robot.</summary>
        ChannelState ChannelState { get; }

        /// <summary>The state of the connection.</summary>
        ConnectionState ConnectionState { get; }

        /// <summary>Whether a lost connection is made again.</summary>
        bool AutoReconnect { get; set; }

        /// <summary>The address of the connected robot; null when not connected.</summary>
        Uri ConnectedEndpoint { get; }

        /// <summary>The id of this client.</summary>
        Guid ClientId { get; }

        /// <summary>
        /// Connects to the robot at host and port and registers the client with the role.
        /// </summary>
        void Connect(string host, int port, string role);

        /// <summary>
        /// Disconnects and frees the role.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Asks the robot at host and port whether the role is available.
        /// </summary>
        ClientCheckResult CheckAvailability(string host, int port, string role, out string information);

        /// <summary>
        /// Hands the robot the id of an earlier client of this instance; the robot drops that client's registration.
        /// </summary>
        void Recover(Guid clientId);

        /// <summary>
        /// Reads the configuration of the robot at host and port without registering a client.
        /// </summary>
        Stream GetConfiguration(string host, int port);
    }
}

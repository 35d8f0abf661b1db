// Stand-in for the robot maker's platform: the connection service of a client.
using System;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// The connection of a client. Simulated, Connect only sets the states; the remote connection
    /// to the stand-in robot server is not there yet.
    /// </summary>
    internal class MachineRemoteService : IMachineRemoteService
    {
        private readonly bool simulated;

        internal MachineRemoteService(Guid clientId, bool simulated)
        {
            ClientId = clientId;
            this.simulated = simulated;
        }

        /// <inheritdoc/>
        public event EventHandler<ConnectionProgressEventArgs> ConnectionProgressUpdated;

        /// <inheritdoc/>
        public Guid ClientId { get; }

        /// <inheritdoc/>
        public bool IsConnected { get; private set; }

        /// <inheritdoc/>
        public ChannelState ChannelState { get; private set; }

        /// <inheritdoc/>
        public ConnectionState ConnectionState { get; private set; }

        /// <inheritdoc/>
        public bool AutoReconnect { get; set; }

        /// <inheritdoc/>
        public Uri ConnectedEndpoint { get; private set; }

        /// <inheritdoc/>
        public void Connect(string host, int port, string role)
        {
            if (!simulated)
            {
                throw new NotImplementedException("The connection to a remote robot comes with the stand-in robot server.");
            }
            ConnectionState = ConnectionState.Simulation;
            ChannelState = ChannelState.Opened;
            IsConnected = true;
            ConnectedEndpoint = null;
            ConnectionProgressUpdated?.Invoke(this, new ConnectionProgressEventArgs("Connected to the simulated robot.", 1, 1));
        }

        /// <inheritdoc/>
        public void Disconnect()
        {
            ConnectionState = ConnectionState.Closed;
            ChannelState = ChannelState.NotConnected;
            IsConnected = false;
            ConnectedEndpoint = null;
        }

        /// <inheritdoc/>
        public ClientCheckResult CheckAvailability(string host, int port, string role, out string information)
        {
            if (!simulated)
            {
                throw new NotImplementedException("The connection to a remote robot comes with the stand-in robot server.");
            }
            information = "Simulated robot.";
            return ClientCheckResult.Available;
        }
    }
}

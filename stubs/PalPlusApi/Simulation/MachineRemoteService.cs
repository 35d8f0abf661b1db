// Stand-in for the robot maker's platform: the connection service of a client.
using System;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// The connection of a client. Simulated, Connect only sets the states; remote, it talks to a
    /// <see cref="RobotServer"/> and loads the configuration it sends into the client's machine.
    /// </summary>
    internal class MachineRemoteService : IMachineRemoteService
    {
        private readonly Machine machine;
        private readonly bool simulated;
        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;

        internal MachineRemoteService(Machine machine, Guid clientId, bool simulated)
        {
            this.machine = machine;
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
        /// <exception cref="CommunicationException">No robot answers at host and port.</exception>
        public void Connect(string host, int port, string role)
        {
            if (simulated)
            {
                ConnectionState = ConnectionState.Simulation;
                ChannelState = ChannelState.Opened;
                IsConnected = true;
                ConnectedEndpoint = null;
                ConnectionProgressUpdated?.Invoke(this, new ConnectionProgressEventArgs("Connected to the simulated robot.", 1, 1));
                return;
            }
            var connection = Open(host, port);
            try
            {
                reader = new StreamReader(connection.GetStream(), RobotServer.Utf8);
                writer = new StreamWriter(connection.GetStream(), RobotServer.Utf8) { AutoFlush = true, NewLine = "\n" };
                var configuration = Request(reader, writer, "CONNECT " + ClientId + " " + role);
                machine.ReadConfiguration(new MemoryStream(Convert.FromBase64String(configuration)));
            }
            catch
            {
                connection.Close();
                reader = null;
                writer = null;
                throw;
            }
            client = connection;
            ConnectionState = string.IsNullOrEmpty(role) ? ConnectionState.OpenNotRegistered : ConnectionState.OpenRegistered;
            ChannelState = ChannelState.Opened;
            IsConnected = true;
            ConnectedEndpoint = new UriBuilder("net.tcp", host, port).Uri;
            RecentConnectionsHelper.AddHost(host);
        }

        /// <inheritdoc/>
        public void Disconnect()
        {
            if (client != null)
            {
                try
                {
                    Request(reader, writer, "BYE");
                }
                catch (CommunicationException)
                {
                    // The robot has closed the connection already.
                }
                client.Close();
                client = null;
                reader = null;
                writer = null;
            }
            ConnectionState = ConnectionState.Closed;
            ChannelState = ChannelState.NotConnected;
            IsConnected = false;
            ConnectedEndpoint = null;
        }

        /// <inheritdoc/>
        public ClientCheckResult CheckAvailability(string host, int port, string role, out string information)
        {
            if (simulated)
            {
                information = "Simulated robot.";
                return ClientCheckResult.Available;
            }
            var answer = Ask(host, port, "CHECK " + role).Split(new[] { ' ' }, 2);
            information = answer.Length > 1 ? answer[1] : string.Empty;
            return (ClientCheckResult)Enum.Parse(typeof(ClientCheckResult), answer[0]);
        }

        /// <inheritdoc/>
        public void Recover(Guid clientId)
        {
            if (client != null)
            {
                Request(reader, writer, "RECOVER " + clientId);
            }
        }

        /// <inheritdoc/>
        public Stream GetConfiguration(string host, int port)
        {
            return new MemoryStream(Convert.FromBase64String(Ask(host, port, "CONFIG")));
        }

        private static TcpClient Open(string host, int port)
        {
            var connection = new TcpClient();
            try
            {
                connection.Connect(host, port);
                connection.ReceiveTimeout = 10000;
                return connection;
            }
            catch (SocketException e)
            {
                connection.Close();
                throw new CommunicationException(string.Format("No robot answers at {0}:{1}.", host, port), e);
            }
        }

        private string Ask(string host, int port, string command)
        {
            using (var connection = Open(host, port))
            {
                var stream = connection.GetStream();
                return Request(new StreamReader(stream, RobotServer.Utf8), new StreamWriter(stream, RobotServer.Utf8) { AutoFlush = true, NewLine = "\n" }, command);
            }
        }

        /// <summary>
        /// Sends the command and returns the text after "OK"; progress lines on the way are raised as
        /// <see cref="ConnectionProgressUpdated"/>.
        /// </summary>
        private string Request(StreamReader lines, StreamWriter commands, string command)
        {
            try
            {
                commands.WriteLine(command);
                string line;
                while ((line = lines.ReadLine()) != null)
                {
                    var parts = line.Split(new[] { ' ' }, 4);
                    if (parts[0] == "PROGRESS" && parts.Length == 4)
                    {
                        ConnectionProgressUpdated?.Invoke(this, new ConnectionProgressEventArgs(parts[3], int.Parse(parts[1]), int.Parse(parts[2])));
                    }
                    else if (parts[0] == "OK")
                    {
                        return line.Length > 3 ? line.Substring(3) : string.Empty;
                    }
                    else
                    {
                        throw new CommunicationException("The robot answered: " + line);
                    }
                }
            }
            catch (IOException e)
            {
                throw new CommunicationException(e.Message, e);
            }
            throw new CommunicationException("The robot closed the connection.");
        }
    }
}

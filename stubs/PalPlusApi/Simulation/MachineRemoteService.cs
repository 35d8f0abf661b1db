// Stand-in for the robot maker's platform: the connection service of a client.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class MachineRemoteService : IMachineRemoteService
    {
        private readonly Machine machine;
        private readonly bool simulated;
        private TcpClient client;
        private StreamWriter writer;
        private BlockingCollection<string> answers;
        private Tuple<string, int, string> reconnectTarget;

        internal MachineRemoteService(Machine machine, Guid clientId, bool simulated)
        {
            this.machine = machine;
            ClientId = clientId;
            this.simulated = simulated;
        }

        public event EventHandler<ConnectionProgressEventArgs> ConnectionProgressUpdated;

        public Guid ClientId { get; }

        public bool IsConnected { get; private set; }

        public ChannelState ChannelState { get; private set; }

        public ConnectionState ConnectionState { get; private set; }

        public bool AutoReconnect { get; set; }

        public Uri ConnectedEndpoint { get; private set; }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Connect(string host, int port, string role)
        {
            if (simulated)
            {
                ConnectionState = ConnectionState.Simulation;
                ChannelState = ChannelState.Opened;
                IsConnected = true;
                // A host under the reserved .invalid domain: the simulated robot has no address.
                ConnectedEndpoint = new UriBuilder("net.tcp", "simulation.invalid", port).Uri;
                ConnectionProgressUpdated?.Invoke(this, new ConnectionProgressEventArgs("Connected to the simulated robot.", 1, 1));
                return;
            }
            var connection = Open(host, port);
            StreamReader lines;
            try
            {
                lines = RobotServer.LineReader(connection.GetStream());
                writer = RobotServer.LineWriter(connection.GetStream());
                var configuration = Request(lines.ReadLine, writer, "CONNECT " + ClientId + " " + role);
                machine.ReadConfiguration(new MemoryStream(Convert.FromBase64String(configuration)));
            }
            catch
            {
                connection.Close();
                writer = null;
                throw;
            }
            client = connection;
            connection.ReceiveTimeout = 0;
            var received = answers = new BlockingCollection<string>();
            new Thread(() => Listen(lines, received)) { IsBackground = true, Name = "MachineRemoteService" }.Start();
            ConnectionState = string.IsNullOrEmpty(role) ? ConnectionState.OpenNotRegistered : ConnectionState.OpenRegistered;
            ChannelState = ChannelState.Opened;
            IsConnected = true;
            ConnectedEndpoint = new UriBuilder("net.tcp", host, port).Uri;
            reconnectTarget = Tuple.Create(host, port, role);
            RecentConnectionsHelper.AddHost(host);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Disconnect()
        {
            reconnectTarget = null;
            if (client != null)
            {
                try
                {
                    Send("BYE");
                }
                catch (CommunicationException)
                {
                    // The robot has closed the connection already.
                }
                client.Close();
                client = null;
                writer = null;
                answers = null;
            }
            ConnectionState = ConnectionState.Closed;
            ChannelState = ChannelState.NotConnected;
            IsConnected = false;
            ConnectedEndpoint = null;
        }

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

        public void Recover(Guid clientId)
        {
            if (client != null)
            {
                Send("RECOVER " + clientId);
            }
        }

        public Stream GetConfiguration(string host, int port)
        {
            return new MemoryStream(Convert.FromBase64String(Ask(host, port, "CONFIG")));
        }

        internal string Send(string command)
        {
            if (client == null)
            {
                throw new CommunicationException("The client is not connected to the robot.");
            }
            return Request(Answer, writer, command);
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
                return Request(RobotServer.LineReader(stream).ReadLine, RobotServer.LineWriter(stream), command);
            }
        }

        private string Answer()
        {
            return answers.TryTake(out string line, 10000) ? line : null;
        }

        private void Listen(StreamReader lines, BlockingCollection<string> received)
        {
            try
            {
                string line;
                while ((line = lines.ReadLine()) != null)
                {
                    if (!Apply(line.Split(' ')))
                    {
                        received.Add(line);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                received.CompleteAdding();
                Lost(received);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void Lost(BlockingCollection<string> received)
        {
            if (answers != received)
            {
                return;
            }
            var target = reconnectTarget;
            // Its "BYE" fails at once, as the answers are complete.
            Disconnect();
            if (AutoReconnect)
            {
                reconnectTarget = target;
                new Thread(() =>
                {
                    do
                    {
                        Thread.Sleep(1000);
                    }
                    while (!ConnectAgain(target));
                }) { IsBackground = true, Name = "MachineRemoteService reconnect" }.Start();
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private bool ConnectAgain(Tuple<string, int, string> target)
        {
            try
            {
                if (reconnectTarget == target)
                {
                    Connect(target.Item1, target.Item2, target.Item3);
                }
                return true;
            }
            catch (CommunicationException)
            {
                return false;
            }
        }

        private bool Apply(string[] words)
        {
            Func<int, Guid> id = i => Guid.Parse(words[i]);
            Func<int, string> text = i => Uri.UnescapeDataString(words[i]);
            try
            {
                switch (words[0])
                {
                    case "CREATED":
                        var parameters = new Dictionary<string, object>();
                        for (int i = 5; i < words.Length; i += 2)
                        {
                            parameters[text(i)] = RobotServer.Decode(words[i + 1], machine);
                        }
                        machine.AddObject(text(1), text(2), text(3).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), id(4), parameters);
                        return true;
                    case "REMOVED":
                        machine.RemoveObject(id(1));
                        return true;
                    case "PARAMETER":
                        machine.ApplyParameter(id(1), text(2), RobotServer.Decode(words[3], machine));
                        return true;
                    case "TOOL":
                        machine.MoveTool(id(1), id(2), (ToolHandlingTypes)Enum.Parse(typeof(ToolHandlingTypes), words[3]));
                        return true;
                    case "PACKET":
                        machine.LogPacket(new DataLoggingPacket(id(1), DateTime.FromBinary(long.Parse(words[2])), text(3),
                                                                (SubscriptionTopics)int.Parse(words[4]), RobotServer.Decode(words[5], machine)));
                        return true;
                }
                return false;
            }
            catch (Exception)
            {
                // A change this copy cannot apply, or a failing event handler, must not end the connection.
                return true;
            }
        }

        private string Request(Func<string> nextLine, StreamWriter commands, string command)
        {
            try
            {
                commands.WriteLine(command);
                string line;
                while ((line = nextLine()) != null)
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

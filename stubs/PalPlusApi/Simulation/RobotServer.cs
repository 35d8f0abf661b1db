// Stand-in for the robot: the stand-in robot server that serves one configuration over TCP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Units;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    // The line protocol (UTF-8): "CONNECT <clientId> <role>" registers the client until "BYE" or the connection
    // closes and answers "PROGRESS <done> <total> <text>" lines, then "OK <configuration in base64>"; "CONFIG"
    // answers the configuration without registering; "CHECK <role>" answers "OK <ClientCheckResult> <information>";
    // "RECOVER <clientId>" drops that client's registration; "LOCK|UNLOCK <clientId> <RobotResources>" answers
    // "OK True|False" (a client's locks go with its registration). After "OK", a registered client also gets a line
    // per change of the Machine: CREATED, REMOVED, PARAMETER, TOOL or PACKET with the arguments of the machine
    // method that repeats it (texts URI-escaped).
    public class RobotServer : IDisposable
    {
        private static readonly Encoding Utf8 = new UTF8Encoding(false);
        private readonly string configuration;
        private readonly TcpListener listener;
        private readonly Dictionary<Guid, Tuple<string, TcpClient, StreamWriter>> clients = new Dictionary<Guid, Tuple<string, TcpClient, StreamWriter>>();

        public RobotServer(string configurationFile, int port)
        {
            var content = File.ReadAllBytes(configurationFile);
            Machine = new Machine();
            Machine.ReadConfiguration(new MemoryStream(content));
            Machine.MachineObjectChanged += (sender, e) => Forward(ObjectChange(e));
            Machine.DataLogReceived += (sender, e) => Forward(DataLog(e));
            Machine.PacketLogged += (sender, p) => Forward(string.Join(" ", "PACKET", p.ObjectId, p.TimeStamp.ToBinary(),
                                                                       Uri.EscapeDataString(p.Name), (int)p.Topic, Encode(p.Data)));
            configuration = Convert.ToBase64String(content);
            listener = TcpListener.Create(port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "RobotServer" }.Start();
        }

        public Machine Machine { get; }

        public void Dispose()
        {
            listener.Stop();
            lock (clients)
            {
                foreach (var client in clients.Values)
                {
                    client.Item2.Close();
                }
                clients.Clear();
            }
        }

        internal static StreamReader LineReader(Stream stream)
        {
            return new StreamReader(stream, Utf8);
        }

        internal static StreamWriter LineWriter(Stream stream)
        {
            return new StreamWriter(stream, Utf8) { AutoFlush = true, NewLine = "\n" };
        }

        internal static string Encode(object value)
        {
            var quantity = value as Quantity;
            var reference = value as MachineObjectReference;
            return quantity != null ? "Quantity:" + Uri.EscapeDataString(quantity.Unit) + ":" + quantity.Value.ToString("R", CultureInfo.InvariantCulture)
                : reference != null ? "Reference:" + reference.ObjectId
                : value == null ? "null"
                : value.GetType().Name + ":" + Uri.EscapeDataString(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        internal static object Decode(string text, Machine machine)
        {
            var parts = text.Split(':');
            return parts[0] == "Quantity" ? new Quantity(double.Parse(parts[2], CultureInfo.InvariantCulture), Uri.UnescapeDataString(parts[1]))
                : parts[0] == "Reference" ? machine.GetObject(Guid.Parse(parts[1]))?.GetReference()
                : parts[0] == "null" ? null
                : Convert.ChangeType(Uri.UnescapeDataString(parts[1]), Type.GetType("System." + parts[0], true), CultureInfo.InvariantCulture);
        }

        private static string ObjectChange(MachineObjectEventArgs e)
        {
            var changed = e.ModifiedMachineObject;
            switch (e.ChangedType)
            {
                case MachineObjectChangedType.Created:
                    return string.Join(" ", new[] { "CREATED", Uri.EscapeDataString(changed.Name), Uri.EscapeDataString(changed.DescriptionName),
                                                    Uri.EscapeDataString(string.Join(",", ((MachineObject)changed).Capabilities)), changed.ParentId.ToString() }
                                            .Concat(changed.Parameters.SelectMany(p => new[] { Uri.EscapeDataString(p.Key), Encode(p.Value) })));
                case MachineObjectChangedType.Removed:
                    return "REMOVED " + changed.ObjectId;
            }
            // A tool move goes as its tool handling data log.
            return null;
        }

        private static string DataLog(DataLogMachineObjectEventArgs e)
        {
            // A former holder's release goes with the TOOL line of the move, which repeats it.
            return e is DataLogToolHandlingMachineObjectEventArgs tool
                ? (tool.Value == null ? null : string.Join(" ", "TOOL", tool.Child.ObjectId, tool.ModifiedMachineObject.ObjectId, tool.ToolHandling))
                : string.Join(" ", "PARAMETER", e.ModifiedMachineObject.ObjectId, Uri.EscapeDataString(e.ParameterName), Encode(e.Value));
        }

        private void Forward(string line)
        {
            if (line == null)
            {
                return;
            }
            List<StreamWriter> writers;
            lock (clients)
            {
                writers = clients.Values.Select(c => c.Item3).ToList();
            }
            foreach (var writer in writers)
            {
                try
                {
                    lock (writer)
                    {
                        writer.WriteLine(line);
                    }
                }
                catch (Exception)
                {
                    // A broken connection ends in its Serve loop.
                }
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var connection = listener.AcceptTcpClient();
                    new Thread(() => Serve(connection)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient connection)
        {
            var clientId = Guid.Empty;
            try
            {
                var stream = connection.GetStream();
                var reader = LineReader(stream);
                var writer = LineWriter(stream);
                Action<string> send = text =>
                {
                    lock (writer)
                    {
                        writer.WriteLine(text);
                    }
                };
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split(new[] { ' ' }, 2);
                    var argument = parts.Length > 1 ? parts[1] : string.Empty;
                    switch (parts[0])
                    {
                        case "CONNECT":
                            var words = argument.Split(new[] { ' ' }, 2);
                            clientId = Guid.Parse(words[0]);
                            send("PROGRESS 1 2 Registering the client.");
                            // Changes go out only after the answer.
                            lock (writer)
                            {
                                lock (clients)
                                {
                                    clients[clientId] = Tuple.Create(words.Length > 1 ? words[1] : string.Empty, connection, writer);
                                }
                                writer.WriteLine("PROGRESS 2 2 Sending the configuration.");
                                writer.WriteLine("OK " + configuration);
                            }
                            break;
                        case "CONFIG":
                            send("OK " + configuration);
                            break;
                        case "CHECK":
                            int holders;
                            lock (clients)
                            {
                                holders = clients.Values.Count(c => c.Item1 == argument);
                            }
                            send(holders > 0
                                ? string.Format("OK {0} {1} client(s) hold the role {2}.", ClientCheckResult.InUseSameRole, holders, argument)
                                : string.Format("OK {0} No client holds the role {1}.", ClientCheckResult.Available, argument));
                            break;
                        case "RECOVER":
                            var recovered = Guid.Parse(argument);
                            lock (clients)
                            {
                                if (recovered != clientId && clients.TryGetValue(recovered, out var stale))
                                {
                                    clients.Remove(recovered);
                                    stale.Item2.Close();
                                }
                            }
                            send("OK");
                            break;
                        case "LOCK":
                        case "UNLOCK":
                            var lockWords = argument.Split(' ');
                            var holder = Guid.Parse(lockWords[0]);
                            var resource = (RobotResources)Enum.Parse(typeof(RobotResources), lockWords[1]);
                            send("OK " + (parts[0] == "LOCK" ? Machine.LockResource(holder, resource) : Machine.UnlockResource(holder, resource)));
                            break;
                        case "BYE":
                            Release(clientId, connection);
                            send("OK");
                            return;
                        default:
                            send("ERROR Unknown command " + parts[0]);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // A broken or malformed connection ends; its registration goes below.
            }
            finally
            {
                Release(clientId, connection);
                connection.Close();
            }
        }

        private void Release(Guid clientId, TcpClient connection)
        {
            lock (clients)
            {
                if (clients.TryGetValue(clientId, out var client) && client.Item2 == connection)
                {
                    clients.Remove(clientId);
                }
                if (clients.ContainsKey(clientId))
                {
                    return;
                }
            }
            foreach (RobotResources resource in Enum.GetValues(typeof(RobotResources)))
            {
                Machine.UnlockResource(clientId, resource);
            }
        }
    }
}

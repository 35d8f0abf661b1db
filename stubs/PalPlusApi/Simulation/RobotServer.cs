// Stand-in for the robot: the stand-in robot server that serves one configuration over TCP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Serves one configuration file on a TCP port of this machine. The protocol is line based (UTF-8):
    /// "CONNECT &lt;clientId&gt; &lt;role&gt;" registers the client until "BYE" or the connection closes and
    /// answers "PROGRESS &lt;done&gt; &lt;total&gt; &lt;text&gt;" lines, then "OK &lt;configuration in base64&gt;";
    /// "CONFIG" answers the configuration without registering; "CHECK &lt;role&gt;" answers
    /// "OK &lt;ClientCheckResult&gt; &lt;information&gt;"; "RECOVER &lt;clientId&gt;" drops that client's registration.
    /// </summary>
    public class RobotServer : IDisposable
    {
        internal static readonly Encoding Utf8 = new UTF8Encoding(false);
        private readonly string configuration;
        private readonly TcpListener listener;
        private readonly Dictionary<Guid, Tuple<string, TcpClient>> clients = new Dictionary<Guid, Tuple<string, TcpClient>>();

        /// <summary>
        /// Reads the configuration file and starts listening on the port.
        /// </summary>
        /// <exception cref="InvalidDataException">The file is not a valid configuration.</exception>
        public RobotServer(string configurationFile, int port)
        {
            var content = File.ReadAllBytes(configurationFile);
            Machine = new Machine();
            Machine.ReadConfiguration(new MemoryStream(content));
            configuration = Convert.ToBase64String(content);
            listener = TcpListener.Create(port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "RobotServer" }.Start();
        }

        /// <summary>
        /// The robot read from the configuration file.
        /// </summary>
        public Machine Machine { get; }

        /// <summary>
        /// Stops listening and closes the connections of the registered clients.
        /// </summary>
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
                var reader = new StreamReader(stream, Utf8);
                var writer = new StreamWriter(stream, Utf8) { AutoFlush = true, NewLine = "\n" };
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
                            writer.WriteLine("PROGRESS 1 2 Registering the client.");
                            lock (clients)
                            {
                                clients[clientId] = Tuple.Create(words.Length > 1 ? words[1] : string.Empty, connection);
                            }
                            writer.WriteLine("PROGRESS 2 2 Sending the configuration.");
                            writer.WriteLine("OK " + configuration);
                            break;
                        case "CONFIG":
                            writer.WriteLine("OK " + configuration);
                            break;
                        case "CHECK":
                            int holders;
                            lock (clients)
                            {
                                holders = clients.Values.Count(c => c.Item1 == argument);
                            }
                            writer.WriteLine(holders > 0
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
                            writer.WriteLine("OK");
                            break;
                        case "BYE":
                            Release(clientId, connection);
                            writer.WriteLine("OK");
                            return;
                        default:
                            writer.WriteLine("ERROR Unknown command " + parts[0]);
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
            }
        }
    }
}

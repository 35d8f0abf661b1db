using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Telbezo.Palplus.Integration.Driver.Implementation;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Connects a driver to a robot and reports on the connection.
    /// </summary>
    public interface IRemoteService : IDisposable
    {
        /// <summary>
        /// Occurs while a connection is being established.
        /// </summary>
        event EventHandler<ConnectionProgressArgs> ConnectionProgress;

        /// <summary>
        /// Connects a driver without script API to the robot at <paramref name="host"/>.
        /// </summary>
        void Connect(string host);

        /// <summary>
        /// Connects to the robot at <paramref name="host"/> in the given role.
        /// </summary>
        void Connect(string host, ClientRole role);

        /// <summary>
        /// Connects to the robot at <paramref name="host"/> in the given role.
        /// </summary>
        void Connect(string host, string role);

        /// <summary>
        /// Connects to the robot at <paramref name="host"/> in the given role under an instance name.
        /// </summary>
        void Connect(string host, ClientRole role, string instanceName);

        /// <summary>
        /// Connects to the robot at <paramref name="host"/> in the given role under an instance name.
        /// </summary>
        void Connect(string host, string role, string instanceName);

        /// <summary>
        /// Loads the configuration from a stream so that it can be browsed before a connection.
        /// </summary>
        bool PreConnect(Stream configurationStream);

        /// <summary>
        /// Loads the configuration of the robot at <paramref name="host"/> so that it can be browsed before a connection.
        /// </summary>
        bool PreConnect(string host);

        /// <summary>
        /// Disconnects from the robot.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Gets the hosts that were connected recently.
        /// </summary>
        IEnumerable<string> GetRecentlyConnectedInstruments();

        /// <summary>
        /// Gets the location of the file with the recently connected hosts.
        /// </summary>
        string RecentlyConnectedInstrumentFilesLocation { get; }

        /// <summary>
        /// Gets the address of the connected robot.
        /// </summary>
        string TargetHostAddress { get; }

        /// <summary>
        /// Checks whether the robot at <paramref name="host"/> is in use in the given role.
        /// </summary>
        bool CheckAvailability(string host, ClientRole role);

        /// <summary>
        /// Checks whether the robot at <paramref name="host"/> is in use in the given role.
        /// </summary>
        bool CheckAvailability(string host, string role);

        /// <summary>
        /// Checks whether the robot at <paramref name="host"/> is in use in the given role.
        /// </summary>
        bool CheckAvailability(string host, string role, out string information);

        /// <summary>
        /// Checks whether the robot at <paramref name="host"/> and <paramref name="port"/> is in use in the given role.
        /// </summary>
        bool CheckAvailability(string host, int port, string role, out string information);

        /// <summary>
        /// Gets whether the driver is connected.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Gets or sets whether the connection is re-established after it was lost.
        /// </summary>
        bool AutoReconnect { get; set; }

        /// <summary>
        /// Gets the endpoint address of the connected robot.
        /// </summary>
        Uri ConnectedEndpointAddress { get; }

        /// <summary>
        /// Gets the IP endpoint of the connected robot.
        /// </summary>
        IPEndPoint ConnectedEndpoint { get; }
    }
}

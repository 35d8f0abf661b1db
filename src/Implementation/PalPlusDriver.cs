using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using NLog;
using Telbezo.Palplus.ActionCenter;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Integration.Driver.Configuration;
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter;
using Telbezo.Palplus.Integration.Driver.Settings;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    /// <summary>
    /// The driver: it holds the platform services it was created with, the driver services registered by the
    /// <see cref="DriverFactory"/>, and the connection to the robot.
    /// </summary>
    internal class PalPlusDriver : IPalPlusDriver
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private const string ClientIdsRegistryKey = @"Software\Telbezo\PalPlus\Driver\ClientIds";

        private readonly IMachineRemoteService machineRemoteService;
        private readonly SignalDispatcher signalDispatcher;
        private readonly SignalProcessor signalProcessor;
        private bool preConnected;

        internal PalPlusDriver(string description, IServiceFactory factory, DriverApiType type)
        {
            Description = description;
            PalPlusServices = factory;
            TypeAndMode = type;
            machineRemoteService = factory.GetService<IMachineRemoteService>();
            ServiceLocator = new ServiceLocator();
            HostAddress = new PalRemoteAddress { Port = 64000, TransportProtocol = TransportProtocol.NetTcp };
            Robot = new Helper.RobotHelper(this);
            RobotInformationCenter = new RobotInformationCenter(this);

            var machineStatusService = factory.GetService<IMachineStatusService>();
            signalDispatcher = new SignalDispatcher(this, factory.GetService<IMachineDataService>(), machineStatusService);
            signalProcessor = new SignalProcessor(this, machineStatusService);
            ServiceLocator.RegisterService(typeof(ISignalProcessor), signalProcessor);
            ServiceLocator.RegisterService(typeof(IPalPlusDriverSettings), new PalPlusDriverSettings(RobotInformationCenter));
        }

        /// <summary>
        /// Occurs when the driver has connected, before the information center is told.
        /// </summary>
        internal event EventHandler<DriverConnectionEventArgs> ConnectDriver;

        /// <summary>
        /// Occurs when the driver disconnects, before the robot connection is closed.
        /// </summary>
        internal event EventHandler<DriverConnectionEventArgs> DisconnectDriver;

        public event EventHandler<StatusMessageEventArgs> StatusMessageChanged;

        public event EventHandler<NotificationEventArgs> NotificationReceived;

        internal string Description { get; private set; }

        public IServiceLocator Services
        {
            get { return ServiceLocator; }
        }

        internal ServiceLocator ServiceLocator { get; private set; }

        /// <summary>
        /// Gets the platform services the driver was created with.
        /// </summary>
        internal IServiceFactory PalPlusServices { get; private set; }

        internal DriverApiType TypeAndMode { get; private set; }

        internal ScriptApiLayer ScriptApi { get; set; }

        internal DirectApiLayer DirectApi { get; set; }

        /// <summary>
        /// Gets the address of the robot; a client driver takes it from its server's packet.
        /// </summary>
        internal PalRemoteAddress HostAddress { get; private set; }

        internal RobotInformationCenter RobotInformationCenter { get; private set; }

        internal IRobotHelper Robot { get; private set; }

        internal PalPlusRemoteService Remote
        {
            get { return (PalPlusRemoteService)ServiceLocator.GetService<IRemoteService>(); }
        }

        public string StatusMessageText { get; private set; }

        internal bool IsOfflineSimulation
        {
            get { return VisibilityEnumFlagExtension.HasFlag(TypeAndMode, DriverApiType.Simulation); }
        }

        /// <summary>
        /// Gets the state of the connection. An open simulated robot counts as a registered connection.
        /// </summary>
        internal ConnectionState ConnectionState
        {
            get
            {
                var state = machineRemoteService.ConnectionState;
                return state == ConnectionState.Simulation ? ConnectionState.OpenRegistered : state;
            }
        }

        internal bool IsConnected
        {
            get { return ConnectionState == ConnectionState.OpenNotRegistered || ConnectionState == ConnectionState.OpenRegistered; }
        }

        internal Guid ClientId
        {
            get { return machineRemoteService.ClientId; }
        }

        /// <summary>
        /// Gets the robot's protocol features from its software version: host resource download from 2.4 on.
        /// </summary>
        internal ProtocolFeatures Features
        {
            get
            {
                var softwareVersion = PalPlusServices.GetService<IMachineDataService>().GetSystemInformation()?.SoftwareVersion;
                return !string.IsNullOrEmpty(softwareVersion) && Version.Parse(softwareVersion) >= new Version(2, 4)
                    ? new ProtocolFeatures(ProtocolFeatures.HostResourceDownload)
                    : new ProtocolFeatures();
            }
        }

        internal RemoteAddress GetHostAddress()
        {
            return new RemoteAddress(HostAddress);
        }

        /// <summary>
        /// Loads the configuration into the robot's machine without connecting and raises
        /// <see cref="ConnectDriver"/> as a pre-connect run, so that the configuration can be browsed.
        /// </summary>
        internal bool PreConnect(Stream configurationStream)
        {
            OfflineControlConfiguration.LoadMachineDataFromStream(PalPlusServices.GetService<IMachineOfflineService>(), configurationStream);
            logger.Info("Pre-connected [{0}]", Description);
            EndPreConnectRun();
            ConnectDriver?.Invoke(this, new DriverConnectionEventArgs(true));
            preConnected = true;
            return true;
        }

        /// <summary>
        /// Pre-connects with the configuration of the robot at host, registering no role there.
        /// </summary>
        internal bool PreConnect(string host)
        {
            using (var stream = machineRemoteService.GetConfiguration(host, HostAddress.Port))
            {
                return PreConnect(stream);
            }
        }

        /// <summary>
        /// Connects to the robot and raises <see cref="ConnectDriver"/> so that the services initialise.
        /// </summary>
        internal void Connect(string host, int port, string role)
        {
            machineRemoteService.Connect(host, port, role);
            if (!IsOfflineSimulation)
            {
                HostAddress.Host = host;
                HostAddress.Port = port;
            }
            if (ScriptApi != null)
            {
                ScriptApi.Locking.RoleName = role;
            }
            logger.Info("Connected [{0}] to {1} as {2}", Description, host, role);

            EndPreConnectRun();
            ConnectDriver?.Invoke(this, new DriverConnectionEventArgs(false));
            CallInformationCenter(center => center.Connect());
        }

        private void EndPreConnectRun()
        {
            if (preConnected)
            {
                preConnected = false;
                DisconnectDriver?.Invoke(this, new DriverConnectionEventArgs(true));
            }
        }

        /// <summary>
        /// Raises <see cref="DisconnectDriver"/>, then closes the connection to the robot.
        /// </summary>
        internal void Disconnect()
        {
            DisconnectDriver?.Invoke(this, new DriverConnectionEventArgs(false));
            machineRemoteService.Disconnect();
            signalProcessor.Close();
            logger.Info("Disconnected [{0}]", Description);
            CallInformationCenter(center => center.Disconnect());
        }

        /// <summary>
        /// Gets the client id stored under the instance name, or Guid.Empty.
        /// </summary>
        internal Guid RecoverClientId(string instanceName)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(ClientIdsRegistryKey))
            {
                Guid clientId;
                var value = key?.GetValue(instanceName) as string;
                return value != null && Guid.TryParse(value, out clientId) ? clientId : Guid.Empty;
            }
        }

        /// <summary>
        /// Hands the robot the client id of an earlier connection of the same instance; Guid.Empty for none.
        /// </summary>
        internal void Recover(Guid clientId)
        {
            if (clientId != Guid.Empty)
            {
                machineRemoteService.Recover(clientId);
                logger.Info("Recovered [{0}] client {1}", Description, clientId);
            }
        }

        internal void StoreClientId(string instanceName)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(ClientIdsRegistryKey))
            {
                key.SetValue(instanceName, ClientId.ToString());
            }
        }

        /// <summary>
        /// Removes the client id stored under the instance name. An offline simulation stores none, so it
        /// leaves the ids of real connections under the same name alone.
        /// </summary>
        internal void RemoveClientId(string instanceName)
        {
            if (instanceName == null || IsOfflineSimulation)
            {
                return;
            }
            using (var key = Registry.CurrentUser.OpenSubKey(ClientIdsRegistryKey, true))
            {
                key?.DeleteValue(instanceName, false);
            }
        }

        /// <summary>
        /// Sets the status text and raises <see cref="StatusMessageChanged"/>.
        /// </summary>
        internal void SetStatusMessage(string text)
        {
            StatusMessageText = text;
            StatusMessageChanged?.Invoke(this, new StatusMessageEventArgs(text));
        }

        internal void FireNotificationReceived(NotificationEventArgs args)
        {
            NotificationReceived?.Invoke(this, args);
        }

        /// <summary>
        /// Disposes the services in the reverse order of their registration, so that the remote service
        /// disconnects before the configuration service goes, then the information center.
        /// </summary>
        public void Dispose()
        {
            foreach (var service in ServiceLocator.Services.Reverse().OfType<IDisposable>())
            {
                service.Dispose();
            }
            signalProcessor.Close();
            CallInformationCenter(center => center.Dispose());
        }

        /// <summary>
        /// Calls the information center; a failure there is logged and does not fail the driver.
        /// </summary>
        internal void CallInformationCenter(Action<RobotInformationCenter> action)
        {
            try
            {
                action(RobotInformationCenter);
            }
            catch (Exception e)
            {
                logger.Error("RobotInformationCenter: " + e.Message);
            }
        }
    }
}

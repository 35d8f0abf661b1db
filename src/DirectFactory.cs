using System;
using System.IO;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Creates PalPlus drivers based on the Direct.API without scriptable RPC calls.
    /// </summary>
    public static class DirectFactory
    {
        /// <summary>
        /// Creates a new PalPlus driver for direct API.
        /// </summary>
        public static IPalPlusDriver CreateDriver ()
        {
            // Fixed identifier used in log messages; pass a distinct one through the overload when
            // several direct drivers run in one process.
            return CreateDriver ("DirectApi Driver");
        }

        /// <summary>
        /// Creates a new PalPlus driver for direct API.
        /// </summary>
        /// <param name="loggingIdentifyer">A unqiue identification for log messages when more than one driver is accessing the PalPlus API.</param>
        public static IPalPlusDriver CreateDriver (string loggingIdentifyer)
        {
            var factory = new Implementation.DriverFactory (Implementation.DriverApiType.DirectApi, loggingIdentifyer);
            return factory.Create ();
        }

        /// <summary>
        /// Creates a server controlling driver that remotely controls the desktop version of the system.
        /// </summary>
        public static IPalPlusDriver CreateServerDriver ()
        {
            return CreateServerDriver ("DirectApi Server Driver");
        }

        /// <summary>
        /// Creates a server controlling driver that remotely controls the desktop version of the system.
        /// </summary>
        /// <param name="loggingIdentifyer">A unique identification for log message when more than one server driver is running at a time.</param>
        public static IPalPlusDriver CreateServerDriver (string loggingIdentifyer)
        {
            // Server drivers never show the desktop information center and get no apps launcher
            // service, unlike the scripted server driver, which enables the launcher.
            var factory = new Implementation.DriverFactory (Implementation.DriverApiType.DirectApi, loggingIdentifyer);
            factory.ShowDesktopInformationCenter = RobotInformationCenterIconMode.NeverShown;
            factory.HasAppsLauncherService = false;
            return factory.Create ();
        }

        /// <summary>
        /// Creates a client controlling driver that remotely controlles the desktop version of the system.
        /// </summary>
        /// <param name="serverConfigurationPacket">The packet send by the server that contains the configuration to use by the client driver.</param>
        public static IPalPlusDriver CreateClientDriver (DataExchange.ExchangeDataPackage serverConfigurationPacket)
        {
            return CreateClientDriver (serverConfigurationPacket, "DirectApi Clinet Driver");
        }

        /// <summary>
        /// Creates a client controlling driver that remotely controlles the desktop version of the system.
        /// </summary>
        /// <param name="serverConfigurationPacket">The packet send by the server that contains the configuration to use by the client driver.</param>
        /// <param name="loggingIdentifyer">A unique identificatio for log messages wehen more than one server driver is running at a time.</param>
        public static IPalPlusDriver CreateClientDriver (DataExchange.ExchangeDataPackage serverConfigurationPacket, string loggingIdentifyer)
        {
            // The client shows the information center only on issues and takes its configuration
            // from the server packet rather than from a configuration name or stream.
            var factory = new Implementation.DriverFactory (Implementation.DriverApiType.DirectApi | Implementation.DriverApiType.Simulation | Implementation.DriverApiType.ClientMode, loggingIdentifyer);
            factory.ShowDesktopInformationCenter = RobotInformationCenterIconMode.ShownOnIssueOnly;
            factory.HasAppsLauncherService = false;
            factory.Configuration = serverConfigurationPacket;

            // The driver must exist before its remote service can be connected, so Create has to
            // come first.
            var driver = factory.Create ();
            ConnectSimulation (driver);
            return driver;
        }

        /// <summary>
        /// Creates a simulation driver.
        /// </summary>
        /// <param name="configurationName">The exported name of the configuration (without extensio).</param>
        /// <param name="activityExecutionSimulationDelayTime">The delay time used to simulate the execution of an activity.</param>
        public static IPalPlusDriver CreateSimpleSimulationDriver (string configurationName, TimeSpan? activityExecutionSimulationDelayTime)
        {
            // Simulation is combined with DirectApi as flags. A null delay is passed on unchanged
            // to the factory.
            var factory = new Implementation.DriverFactory (Implementation.DriverApiType.DirectApi | Implementation.DriverApiType.Simulation, "DirectApi Simulation Driver");
            factory.ActivityExecutionSimulationDelayTime = activityExecutionSimulationDelayTime;
            factory.Configuration = configurationName;
            factory.EnableSimulatedNotificationUpdates = true;

            var driver = factory.Create ();
            ConnectSimulation (driver);
            return driver;
        }

        /// <summary>
        /// Creates a simulation driver.
        /// </summary>
        /// <param name="configurationStream">A stream with content of the exported configuration.</param>
        /// <param name="activityExecutionSimulationDelayTime">The delay time used to simulate the execution of an activity.</param>
        public static IPalPlusDriver CreateSimpleSimulationDriver (Stream configurationStream, TimeSpan? activityExecutionSimulationDelayTime)
        {
            // Same setup as the name overload; the stream is handed to the factory as the
            // configuration source.
            var factory = new Implementation.DriverFactory (Implementation.DriverApiType.DirectApi | Implementation.DriverApiType.Simulation, "DirectApi Simulation Driver");
            factory.ActivityExecutionSimulationDelayTime = activityExecutionSimulationDelayTime;
            factory.Configuration = configurationStream;
            factory.EnableSimulatedNotificationUpdates = true;

            var driver = factory.Create ();
            ConnectSimulation (driver);
            return driver;
        }

        /// <summary>
        /// Connects the remote service of an already created driver to the string form of
        /// IPAddress.None with an empty second argument instead of a real remote host.
        /// </summary>
        private static void ConnectSimulation (IPalPlusDriver driver)
        {
            driver.Services.GetService<IRemoteService> ().Connect (System.Net.IPAddress.None.ToString (), string.Empty);
        }
    }
}

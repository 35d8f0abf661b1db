/*
 * Builds PalPlus drivers that join the direct and script APIs, each method setting up one
 * DriverFactory with DriverApiType flags and options before calling Create. Server drivers hide
 * the desktop information center and enable the apps launcher; client and simulation drivers add
 * the Simulation flag and a configuration and are connected through ConnectSimulation before
 * return. A helper gathers script extension providers from libraries under a directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Telbezo.Palplus.Integration.Driver.ClientServer;
using Telbezo.Palplus.Integration.Driver.Controls;
using Telbezo.Palplus.Integration.Driver.DataExchange;
using Telbezo.Palplus.Integration.Driver.Implementation;


namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Creates PalPlus drivers based on the Scirpt API with JSON-RPC remote procedure calls.
    /// </summary>
    public static class ScriptingFactory
    {
        /// <summary>
        /// The shorter overloads forward with a default log identifier and no script extensions.
        /// </summary>
        public static IPalPlusDriver CreateDriver ()
        {
            return CreateDriver ("ScriptApi Driver", null);
        }

        public static IPalPlusDriver CreateDriver (string loggingIdentifyer)
        {
            return CreateDriver (loggingIdentifyer, null);
        }

        public static IPalPlusDriver CreateDriver (string loggingIdentifyer, IEnumerable<IScriptExtensionProvider> scriptProvider)
        {
            var factory = new DriverFactory (DriverApiType.DirectApi | DriverApiType.ScriptApi, loggingIdentifyer);
            // Without providers ScriptExtensions keeps the factory default; ToArray enumerates the
            // sequence once, here, before Create.
            if (scriptProvider != null) {
                factory.ScriptExtensions = scriptProvider.ToArray ();
            }
            return factory.Create ();
        }

        public static IPalPlusDriver CreateServerDriver ()
        {
            return CreateServerDriver ("ScriptApi Server Driver", null);
        }

        public static IPalPlusDriver CreateServerDriver (string loggingIdentifyer)
        {
            return CreateServerDriver (loggingIdentifyer, null);
        }

        public static IPalPlusDriver CreateServerDriver (string loggingIdentifyer, IEnumerable<IScriptExtensionProvider> scriptProvider)
        {
            var factory = new DriverFactory (DriverApiType.DirectApi | DriverApiType.ScriptApi, loggingIdentifyer);
            // Against CreateDriver, only these two settings and the default log identifier differ.
            factory.ShowDesktopInformationCenter = RobotInformationCenterIconMode.NeverShown;
            factory.HasAppsLauncherService = true;
            if (scriptProvider != null) {
                factory.ScriptExtensions = scriptProvider.ToArray ();
            }
            return factory.Create ();
        }

        public static IEnumerable<IScriptExtensionProvider> SearchScriptExtensionInAssemblies (string startingDirectory)
        {
            var scriptExtensions = new List<IScriptExtensionProvider> ();
            // The directory goes in as a one-element array; the list is then handed to
            // LoadExtensionLibraries and returned as is, holding whatever that call adds.
            Telbezo.Palplus.Base.Extensions.ExtensionLibraryLoader.SearchExtensions (new[] { startingDirectory });
            Telbezo.Palplus.Base.Extensions.ExtensionLibraryLoader.LoadExtensionLibraries (scriptExtensions);
            return scriptExtensions;
        }

        public static IPalPlusDriver CreateClientDriver (ExchangeDataPackage serverConfigurationPacket)
        {
            return CreateClientDriver (serverConfigurationPacket, "ScriptApi Clinet Driver");
        }

        public static IPalPlusDriver CreateClientDriver (ExchangeDataPackage serverConfigurationPacket, string loggingIdentifyer)
        {
            // Adds Simulation and ClientMode to the server's flags and takes the configuration
            // from the packet.
            var factory = new DriverFactory (DriverApiType.DirectApi | DriverApiType.ScriptApi | DriverApiType.Simulation | DriverApiType.ClientMode, loggingIdentifyer);
            factory.ShowDesktopInformationCenter = RobotInformationCenterIconMode.ShownOnIssueOnly;
            factory.HasAppsLauncherService = true;
            factory.Configuration = serverConfigurationPacket;
            var udcp = serverConfigurationPacket as UserControlDataPacket;
            // Both checks run before Create, so a wrong packet builds no driver; a null packet
            // fails this first check, since is yields false for null.
            if (!(serverConfigurationPacket is UserControlDataPacket))
                throw new ArgumentException ("clientConfigurationPacket must be a UserControlDataPacket");
            if (!(udcp.Configuration is ClientConfiguration))
                throw new ArgumentException ("clientConfigurationPacket must be a ClientConfiguration");
            // ConnectSimulation uses the created driver's services, so it must follow Create.
            var driver = factory.Create ();
            ConnectSimulation (driver);
            return driver;
        }

        /// <summary>
        /// Creates a simulation driver.
        /// </summary>
        /// <param name="configurationName">The exported name of the configuration (without extension).</param>
        public static IPalPlusDriver CreateSimpleSimulationDriver (string configurationName)
        {
            // Both simulation overloads switch on simulated notification updates; this one names
            // the configuration by its exported name.
            var factory = new DriverFactory (DriverApiType.DirectApi | DriverApiType.ScriptApi | DriverApiType.Simulation, "ScriptApi Simulation Driver");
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
        public static IPalPlusDriver CreateSimpleSimulationDriver (Stream configurationStream)
        {
            // Like the name overload, but the configuration comes from a stream and the log
            // identifier is Simulation Driver.
            var factory = new DriverFactory (DriverApiType.DirectApi | DriverApiType.ScriptApi | DriverApiType.Simulation, "Simulation Driver");
            factory.Configuration = configurationStream;
            factory.EnableSimulatedNotificationUpdates = true;

            var driver = factory.Create ();
            ConnectSimulation (driver);
            return driver;
        }

        private static void ConnectSimulation (IPalPlusDriver driver)
        {
            // Connects with the text of IPAddress.None as address and the Client role; only client
            // and simulation drivers come here.
            driver.Services.GetService<IRemoteService> ().Connect (System.Net.IPAddress.None.ToString (), ClientRole.Client);
        }
    }
}

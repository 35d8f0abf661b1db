/*
 * Builds simulated drivers through DirectFactory, ScriptingFactory and DriverFactory from the test
 * robot file, from a stream or from the built-in default name. Checks the services each kind
 * exposes, the system information read from the configuration, how wash stations are grouped,
 * disconnecting on dispose, configuration errors and creation logging. TestRobotFile and MachineOf
 * are shared with the scheduler and signal tests. MachineOf reaches the simulated machine through
 * the simulation service of the concrete PalPlusDriver.
 */
using System;
using System.IO;
using System.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;
using Telbezo.Palplus.Integration.Driver.Apps;
using Telbezo.Palplus.Integration.Driver.Direct;
using Telbezo.Palplus.Integration.Driver.Helper;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Telbezo.Palplus.Integration.Driver.Modules;
using Telbezo.Palplus.Integration.Driver.Scheduled;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Xunit;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    public class SimulationDriverTests
    {
        /// <summary>
        /// Resolved against the test base directory, so the file is found whatever the working
        /// directory is.
        /// </summary>
        internal static readonly string TestRobotFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurations", "TestRobot.xml");

        internal static Machine MachineOf(IPalPlusDriver driver)
        {
            return ((PalPlusDriver)driver).PalPlusServices.GetService<ISimulationService>().Machine;
        }

        [Fact]
        public void DirectDriverFromFileAnswersFromTheConfiguration()
        {
            using (var driver = DirectFactory.CreateSimpleSimulationDriver(TestRobotFile, TimeSpan.FromMilliseconds(1)))
            {
                // A driver from the simple simulation factory comes back already connected.
                Assert.True(driver.Services.GetService<IRemoteService>().IsConnected);
                var information = driver.Services.GetConfigurationService().SystemInformation;
                Assert.Equal("PAL3 Test Robot", information.SystemName);
                Assert.Equal("2.4.2", information.AutosamplerProductVersion);
                Assert.Equal(new Version(2, 4, 2, 512), information.AutosamplerSoftwareVersion);
                Assert.False(string.IsNullOrEmpty(information.DriverProductVersion));

                var washStations = new WashstationHelper((RobotHelper)driver.GetRobot());
                // Names are sorted so the check does not depend on enumeration order.
                Assert.Equal(new[] { "LVWash1", "Solvent1", "Wash1", "Wash2" }, washStations.Select(w => w.Name).OrderBy(n => n));
                // The wash stations split by kind: two standard, one large and one solvent.
                Assert.Equal(new[] { "Wash1", "Wash2" }, washStations.Standard.Select(w => w.Name).OrderBy(n => n));
                Assert.Equal("LVWash1", washStations.Large.Single().Name);
                Assert.Equal("Solvent1", washStations.Solvent.Single().Name);

                Assert.NotNull(driver.Services.GetDirectExecutionService());
                Assert.NotNull(driver.Services.GetService<IPalPlusAppsLauncherService>());
                Assert.NotNull(driver.Services.GetOfflineConfigurationService());
                Assert.NotNull(driver.Services.GetOfflineDirectExecutionService());
                // The direct driver has no scheduler service; the script driver below has one.
                Assert.Null(driver.Services.GetSchedulerService());
            }
        }

        [Fact]
        public void ScriptDriverFromStreamHasTheSchedulerService()
        {
            using (var stream = File.OpenRead(TestRobotFile))
            using (var driver = ScriptingFactory.CreateSimpleSimulationDriver(stream))
            {
                Assert.True(driver.Services.GetService<IRemoteService>().IsConnected);
                Assert.Equal("PAL3 Test Robot", driver.Services.GetConfigurationService().SystemInformation.SystemName);
                Assert.NotNull(driver.Services.GetSchedulerService());
                Assert.NotNull(driver.Services.GetDirectExecutionService());
            }
        }

        [Fact]
        public void DefaultConfigurationIsBuiltIn()
        {
            // The default configuration name needs no file: both factories build the "PAL3
            // Default" system from it.
            using (var direct = DirectFactory.CreateSimpleSimulationDriver("0.DEFAULT.CONFIGURATION.0", null))
            using (var script = ScriptingFactory.CreateSimpleSimulationDriver("0.DEFAULT.CONFIGURATION.0"))
            {
                Assert.Equal("PAL3 Default", direct.Services.GetConfigurationService().SystemInformation.SystemName);
                Assert.Equal("PAL3 Default", script.Services.GetConfigurationService().SystemInformation.SystemName);
            }
        }

        [Fact]
        public void EveryEnumerationQueriesTheModulesAnew()
        {
            using (var driver = DirectFactory.CreateSimpleSimulationDriver(TestRobotFile, null))
            {
                var standard = new WashstationHelper((RobotHelper)driver.GetRobot()).Standard;
                // Each read of Standard yields a new enumerable, and enumerating the same one
                // twice gives the same count because every enumeration queries the modules again.
                Assert.NotSame(standard, new WashstationHelper((RobotHelper)driver.GetRobot()).Standard);
                Assert.Equal(standard.Count(), standard.Count());
            }
        }

        [Fact]
        public void DisposingTheDriverDisconnects()
        {
            var driver = DirectFactory.CreateSimpleSimulationDriver(TestRobotFile, null);
            var remote = driver.Services.GetService<IRemoteService>();
            driver.Dispose();
            Assert.False(remote.IsConnected);
        }

        [Fact]
        public void ConfigurationErrors()
        {
            // A missing file and a null stream fail at creation.
            Assert.Throws<FileNotFoundException>(() => DirectFactory.CreateSimpleSimulationDriver("does-not-exist.xml", null));
            Assert.Throws<ArgumentNullException>(() => DirectFactory.CreateSimpleSimulationDriver((Stream)null, null));

            var factory = new DriverFactory(DriverApiType.DirectApi | DriverApiType.Simulation, "test");
            // An integer is not an accepted configuration, so Create throws InvalidDataException.
            factory.Configuration = 42;
            Assert.Throws<InvalidDataException>(() => factory.Create());

            // Simulation alone, without an API flag, is rejected by Create.
            Assert.Throws<ArgumentException>(() => new DriverFactory(DriverApiType.Simulation, "test").Create());
        }

        [Fact]
        public void CreatingADriverIsLogged()
        {
            // An in-memory NLog target captures only the message text. The previous configuration
            // is restored in finally so other tests keep their logging.
            var target = new MemoryTarget { Layout = "${message}" };
            var previous = LogManager.Configuration;
            var configuration = new LoggingConfiguration();
            configuration.AddRuleForAllLevels(target);
            LogManager.Configuration = configuration;
            try
            {
                using (DirectFactory.CreateSimpleSimulationDriver(TestRobotFile, null))
                {
                }
                // The log line names the API flags of the driver in brackets.
                Assert.Contains(target.Logs, line => line.StartsWith("Created Driver [DirectApi, Simulation]"));
            }
            finally
            {
                LogManager.Configuration = previous;
            }
        }
    }
}

/*
 * Tests configuration validation, backup, resource locks, and the robot's system and network
 * information. Most tests use scripting simulation drivers built from MaintenanceRobot.xml or from
 * inline XML. Two use direct drivers connected to a RobotServer on port 64000. Locks held by the
 * direct execution and scheduler services are checked from the machine side by trying to lock or
 * unlock the same resource under a different client id. Each driver is disposed at the end of its
 * test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;
using Telbezo.Palplus.Resources;
using Xunit;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    /// <summary>
    /// Shares the xUnit collection with ConnectionTests, so the two never run servers on port 64000
    /// at the same time.
    /// </summary>
    [Collection("StandInRobot")]
    public class MaintenanceTests
    {
        private static readonly string MaintenanceRobotFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurations", "MaintenanceRobot.xml");

        private static IPalPlusDriver CreateSimulation()
        {
            return ScriptingFactory.CreateSimpleSimulationDriver(MaintenanceRobotFile);
        }

        private static IPalPlusDriver CreateSimulation(string configuration)
        {
            // Builds the driver from inline XML encoded as UTF-8 in memory.
            return ScriptingFactory.CreateSimpleSimulationDriver(new MemoryStream(Encoding.UTF8.GetBytes(configuration)));
        }

        [Fact]
        public void ValidationOnTheStandInRobotListsIncompleteCompositesMissingDevicesAndSystemMessages()
        {
            using (new RobotServer(MaintenanceRobotFile, 64000))
            using (var driver = DirectFactory.CreateDriver())
            {
                var remote = driver.Services.GetService<IRemoteService>();
                remote.Connect("localhost");
                var configuration = driver.Services.GetConfigurationService();

                // Validation runs on a worker task and the test blocks on Result. The three
                // messages combine an incomplete module, a missing module and a critical system
                // message.
                var messages = Task.Run(() => configuration.ValidateConfiguration(true).ToList()).Result;
                Assert.Equal(new[] { "Error: Module LeftArm is incomplete.", "Warning: Module Wash1 is missing.", "Critical: The door is open." },
                             messages.Select(m => m.Severity + ": " + m.Message));
                Assert.Equal(3, Task.Run(() => configuration.ValidateConfiguration().Count()).Result);

                // After disconnecting, validation without arguments gives an empty list, while
                // ValidateConfiguration(true) throws.
                remote.Disconnect();
                Assert.Empty(configuration.ValidateConfiguration());
                Assert.Throws<DriverException>(() => configuration.ValidateConfiguration(true));
            }
        }

        [Fact]
        public void OfflineSimulationValidatesToAnEmptyList()
        {
            using (var driver = CreateSimulation())
            {
                Assert.Empty(driver.Services.GetConfigurationService().ValidateConfiguration(true));
            }
        }

        [Fact]
        public void BackupReleasesTheServiceLocksAndHoldsTheConfigurationAndTheComment()
        {
            using (var driver = CreateSimulation())
            {
                var direct = driver.Services.GetDirectExecutionService();
                var scheduler = driver.Services.GetSchedulerService();
                direct.Lock();
                scheduler.Lock();

                // The backup text is "Comments: ", the comment, a newline, then the configuration
                // file verbatim.
                var backup = Encoding.UTF8.GetString(driver.Services.GetConfigurationService().CreateBackup("before the service"));

                Assert.Equal("Comments: before the service\n" + File.ReadAllText(MaintenanceRobotFile), backup);
                // Making the backup releases the driver's direct and scheduler locks. Afterwards
                // another client can take the maintenance lock and the machine is left in
                // SharedAccess.
                Assert.False(direct.IsLocked);
                Assert.False(scheduler.IsLocked);
                var machine = SimulationDriverTests.MachineOf(driver);
                Assert.True(machine.LockResource(Guid.NewGuid(), RobotResources.Maintenance));
                Assert.Equal(AccessMode.SharedAccess, machine.ReservationMode);
            }
        }

        [Fact]
        public void BackupFailsWithoutCommentsConnectionOrMaintenanceLock()
        {
            using (var driver = CreateSimulation())
            {
                var configuration = driver.Services.GetConfigurationService();
                // An empty comment is rejected as an ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => configuration.CreateBackup(string.Empty));

                SimulationDriverTests.MachineOf(driver).LockResource(Guid.NewGuid(), RobotResources.Maintenance);
                // When another client holds the maintenance lock, the backup is refused.
                Assert.Throws<PalInvalidResourceException>(() => configuration.CreateBackup("refused"));

                driver.Services.GetService<IRemoteService>().Disconnect();
                Assert.Throws<DriverException>(() => configuration.CreateBackup("disconnected"));
            }
        }

        [Fact]
        public void DirectAndSchedulerLocksLockTheRobotsResourcesForTheDriversClient()
        {
            using (var driver = CreateSimulation())
            {
                var machine = SimulationDriverTests.MachineOf(driver);
                var other = Guid.NewGuid();
                var direct = driver.Services.GetDirectExecutionService();
                direct.Lock();
                Assert.True(direct.IsLocked);
                // While the driver holds DirectControl, another client cannot lock it. Once the
                // driver unlocks, the other client can, and then the driver's own Lock throws.
                Assert.False(machine.LockResource(other, RobotResources.DirectControl));
                direct.Unlock();
                Assert.False(direct.IsLocked);
                Assert.True(machine.LockResource(other, RobotResources.DirectControl));
                Assert.Throws<DriverResourceNotAvaiableException>(() => direct.Lock());

                var scheduler = driver.Services.GetSchedulerService();
                scheduler.Lock();
                Assert.True(scheduler.IsLocked);
                // Another client cannot unlock the scheduler lock the driver holds.
                Assert.False(machine.UnlockResource(other, RobotResources.Scheduler));
                scheduler.Unlock();
                Assert.True(machine.LockResource(other, RobotResources.Scheduler));
                Assert.Throws<DriverResourceNotAvaiableException>(() => scheduler.Lock());
                // A failed Lock leaves IsLocked false.
                Assert.False(scheduler.IsLocked);
                machine.UnlockResource(other, RobotResources.Scheduler);
                scheduler.Lock();

                // Disconnecting drops the scheduler lock, and later lock or unlock calls throw
                // DriverException.
                driver.Services.GetService<IRemoteService>().Disconnect();
                Assert.False(scheduler.IsLocked);
                Assert.Throws<DriverException>(() => direct.Lock());
                Assert.Throws<DriverException>(() => scheduler.Unlock());
            }
        }

        [Fact]
        public void TheStandInRobotHoldsADriversDirectLockAgainstAnotherDriverUntilItDisconnects()
        {
            using (new RobotServer(MaintenanceRobotFile, 64000))
            using (var first = DirectFactory.CreateDriver())
            using (var second = DirectFactory.CreateDriver())
            {
                first.Services.GetService<IRemoteService>().Connect("localhost");
                second.Services.GetService<IRemoteService>().Connect("localhost");
                first.Services.GetDirectExecutionService().Lock();
                var direct = second.Services.GetDirectExecutionService();
                Assert.Throws<DriverResourceNotAvaiableException>(() => direct.Lock());

                // The first driver's disconnect frees its lock for the second driver. Reconnecting
                // does not give the lock back.
                first.Services.GetService<IRemoteService>().Disconnect();
                direct.Lock();
                Assert.True(direct.IsLocked);
                first.Services.GetService<IRemoteService>().Connect("localhost");
                Assert.False(first.Services.GetDirectExecutionService().IsLocked);
            }
        }

        [Fact]
        public void SystemInformationComesFromTheRobotAndItsClock()
        {
            using (var driver = CreateSimulation())
            {
                var information = driver.Services.GetConfigurationService().SystemInformation;
                Assert.Equal("PAL3 Maintenance Robot", information.SystemName);
                Assert.Equal(new Version(2, 5, 0, 77), information.AutosamplerSoftwareVersion);
                Assert.Equal("Premium", information.AutosamplerEdition);
                Assert.Equal("AES", information.AutosamplerEncryprion);
                Assert.Equal(new Version(3, 1), information.AutosamplerProtocolVersion);
                Assert.Equal(ToolHandlingBehavior.Rtc, information.ToolHandlingBehaviorLeft);
                Assert.Equal(ToolHandlingBehavior.Lsi, information.ToolHandlingBehaviorRight);
                Assert.Equal(HeadSpecialFetures.BarcodeReader | HeadSpecialFetures.Camera, information.HeadFeaturesLeft);
                Assert.Equal(HeadSpecialFetures.None, information.HeadFeaturesRight);
                Assert.Equal("Dual Head", information.AutosamplerTypeInformation);
                Assert.Equal(PALRobotType.Extended, information.RobotType);
                Assert.Equal(new[] { "de-CH", "en-US", "W. Europe Standard Time" }, new[] { information.Region, information.Language, information.TimeZone });
                // The test expects the robot's clock to run about one hour ahead of local time.
                // The 59 to 61 minute range absorbs the time the calls take.
                var offset = information.GetCurrentRobotDateTime() - DateTime.Now;
                Assert.InRange(offset, TimeSpan.FromMinutes(59), TimeSpan.FromMinutes(61));
            }
        }

        [Fact]
        public void NetworkInformationComesFromTheRobotsStaticSettings()
        {
            using (var driver = CreateSimulation())
            {
                var network = driver.Services.GetConfigurationService().NetworkInformation;
                Assert.False(network.UseDHCP);
                Assert.False(network.UseDynamicNameservers);
                // These values come from the static settings in the configuration file.
                Assert.Equal(new[] { "127.0.0.5", "255.0.0.0", "127.0.0.1", "127.0.0.53" },
                             new[] { network.IPAddress, network.SubnetMask, network.DefaultGateway, network.NameServer1 });
                Assert.Equal("00-50-56-C0-00-08", network.MacAddress);
                // The configuration sets no second name server, and reading it throws
                // WrongObjectTypeException.
                Assert.Throws<WrongObjectTypeException>(() => network.NameServer2);
                // The target host address is the robot's configured IP address.
                Assert.Equal("127.0.0.5", driver.Services.GetService<IRemoteService>().TargetHostAddress);
            }
        }

        [Fact]
        public void NetworkInformationInDhcpModeOrWithoutSettingsRaisesTheNamedErrors()
        {
            using (var driver = CreateSimulation("<Robot name=\"DHCP\"><Network dhcp=\"true\" dynamicNameServers=\"true\"/></Robot>"))
            {
                var network = driver.Services.GetConfigurationService().NetworkInformation;
                Assert.True(network.UseDHCP);
                Assert.True(network.UseDynamicNameservers);
                // In DHCP mode the static address fields cannot be read and throw
                // OfflineException.
                Assert.Throws<OfflineException>(() => network.IPAddress);
                Assert.Throws<OfflineException>(() => network.SubnetMask);
                Assert.Throws<OfflineException>(() => network.NameServer2);
            }
            using (var driver = CreateSimulation("<Robot name=\"No network\"/>"))
            {
                // Without a Network element even UseDHCP throws GeneralControllerException.
                Assert.Throws<GeneralControllerException>(() => driver.Services.GetConfigurationService().NetworkInformation.UseDHCP);
            }
        }
    }
}

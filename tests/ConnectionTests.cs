/*
 * Connects drivers over TCP to a RobotServer started on port 64000 from a configuration file. It
 * checks roles, reconnection, pre-connect, connection errors, and changes and signals pushed from
 * the robot. Every test starts its own server in a using block, so the server stops when the test
 * ends. One test disposes it early to make the robot disappear and then starts another on the same
 * port. Changes made on the robot reach the driver's events asynchronously, so tests wait on
 * SpinWait or BlockingCollection with the timeout Wait.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Telbezo.Palplus.Integration.Driver.Apps;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Telbezo.Palplus.Integration.Driver.Implementation.Apps;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.AutomatedActions;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Xunit;
using PalQuantity = Telbezo.Palplus.Base.Units.Quantity;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel. MaintenanceTests uses the same
    /// collection because it also starts servers on port 64000.
    /// </summary>
    [Collection("StandInRobot")]
    public class ConnectionTests
    {
        private const string Host = "localhost";
        /// <summary>
        /// Upper bound for every wait on an asynchronous change. A passing test continues as soon
        /// as its condition holds.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        private static RobotServer StartRobot()
        {
            // Every test uses this port. Connect with only a host reaches it, as
            // ConnectedEndpointAddress shows.
            return new RobotServer(SimulationDriverTests.TestRobotFile, 64000);
        }

        [Fact]
        public void DirectDriverConnectsWithoutARole()
        {
            using (StartRobot())
            using (var driver = DirectFactory.CreateDriver())
            {
                var remote = driver.Services.GetService<IRemoteService>();
                var progress = new List<string>();
                remote.ConnectionProgress += (sender, e) => progress.Add(e.StatusText);
                // The direct driver connects with only a host, and no role is given.
                remote.Connect(Host);

                Assert.True(remote.IsConnected);
                Assert.Equal("PAL3 Test Robot", driver.Services.GetConfigurationService().SystemInformation.SystemName);
                Assert.Equal(new Uri("net.tcp://localhost:64000/"), remote.ConnectedEndpointAddress);
                Assert.Equal(new IPEndPoint(IPAddress.Loopback, 64000), remote.ConnectedEndpoint);
                Assert.Equal("127.0.0.1", remote.TargetHostAddress);
                Assert.Contains("Sending the configuration.", progress);
                // The host appears once in the recently connected list, which is also written to a
                // file.
                Assert.Equal(Host, Assert.Single(remote.GetRecentlyConnectedInstruments(), h => h == Host));
                Assert.True(File.Exists(remote.RecentlyConnectedInstrumentFilesLocation));
                Assert.False(remote.CheckAvailability(Host, "Other"));

                remote.Connect(Host, "Other");
                Assert.False(remote.CheckAvailability(Host, "Other"));
            }
        }

        [Fact]
        public void ScriptDriverConnectsWithARoleAndFreesItOnDisconnect()
        {
            using (var robot = StartRobot())
            using (var driver = ScriptingFactory.CreateDriver("connection test"))
            {
                var palPlusDriver = (PalPlusDriver)driver;
                var remote = driver.Services.GetService<IRemoteService>();
                var events = new List<string>();
                // PreConnectRun is false for a full connect. The list records connect and
                // disconnect in the order they are raised.
                palPlusDriver.ConnectDriver += (sender, e) => events.Add("connect " + e.PreConnectRun);
                palPlusDriver.DisconnectDriver += (sender, e) => events.Add("disconnect");

                remote.Connect(Host, ClientRole.Client, "ConnectionTests");
                Assert.True(remote.IsConnected);
                Assert.Equal("Client", palPlusDriver.ScriptApi.Locking.RoleName);
                // While connected, the client id stored under the instance name is the driver's
                // current one. After the disconnect it comes back as Guid.Empty.
                Assert.Equal(palPlusDriver.ClientId, palPlusDriver.RecoverClientId("ConnectionTests"));
                Assert.True(remote.CheckAvailability(Host, ClientRole.Client));
                var launcher = (PalPlusAppsService)driver.Services.GetService<IPalPlusAppsLauncherService>();
                Assert.Equal("2.4.2", launcher.RobotProductVersion.ToString());

                // The robot goes away and comes back: the driver notices and connects again with its role.
                remote.AutoReconnect = true;
                robot.Dispose();
                Assert.True(SpinWait.SpinUntil(() => !remote.IsConnected, Wait));
                using (StartRobot())
                {
                    Assert.True(SpinWait.SpinUntil(() => remote.IsConnected, Wait));
                    Assert.True(remote.CheckAvailability(Host, ClientRole.Client));

                    remote.Disconnect();
                    Assert.False(remote.IsConnected);
                    Assert.False(remote.CheckAvailability(Host, ClientRole.Client));
                }
                Assert.Equal(Guid.Empty, palPlusDriver.RecoverClientId("ConnectionTests"));
                // The automatic reconnection adds no second connect entry to this list.
                Assert.Equal(new[] { "connect False", "disconnect" }, events);
            }
        }

        [Fact]
        public void ConnectingAgainUnderAnInstanceNameRecoversTheStoredClient()
        {
            using (StartRobot())
            using (var earlier = DirectFactory.CreateDriver())
            using (var later = DirectFactory.CreateDriver())
            {
                var remote = later.Services.GetService<IRemoteService>();
                // The earlier driver holds role A under the instance name "Recovered". The later
                // driver connecting with the same instance name frees A and takes the stored
                // client as its own.
                earlier.Services.GetService<IRemoteService>().Connect(Host, "A", "Recovered");
                Assert.True(remote.CheckAvailability(Host, "A"));

                remote.Connect(Host, "B", "Recovered");
                Assert.False(remote.CheckAvailability(Host, "A"));
                Assert.Equal(((PalPlusDriver)later).ClientId, ((PalPlusDriver)later).RecoverClientId("Recovered"));

                // Disposing the remote service also disconnects and frees role B.
                remote.Dispose();
                Assert.False(remote.IsConnected);
                Assert.False(remote.CheckAvailability(Host, "B"));
            }
        }

        [Fact]
        public void AvailabilityIsTrueOnlyForARoleInUse()
        {
            using (StartRobot())
            using (var driver = ScriptingFactory.CreateDriver())
            {
                var remote = driver.Services.GetService<IRemoteService>();
                remote.Connect(Host, "Operator");
                // This overload takes an explicit port and returns a readable message through the
                // out parameter. Port 64001 has no server, so it reports false.
                Assert.True(remote.CheckAvailability(Host, 64000, "Operator", out string information));
                Assert.Equal("1 client(s) hold the role Operator.", information);
                Assert.False(remote.CheckAvailability(Host, "Other", out information));
                Assert.Equal("No client holds the role Other.", information);
                Assert.False(remote.CheckAvailability(Host, 64001, "Operator", out information));
            }
        }

        [Fact]
        public void PreConnectLoadsTheConfigurationWithoutConnecting()
        {
            using (var driver = DirectFactory.CreateDriver())
            {
                var palPlusDriver = (PalPlusDriver)driver;
                var remote = driver.Services.GetService<IRemoteService>();
                var preConnectRuns = new List<bool>();
                palPlusDriver.ConnectDriver += (sender, e) => preConnectRuns.Add(e.PreConnectRun);
                // With no server running, PreConnect returns false instead of throwing.
                Assert.False(remote.PreConnect(Host));

                using (StartRobot())
                {
                    // PreConnect only loads the configuration: the driver is not connected, holds
                    // no role, and has no product version. ConnectDriver is raised once with
                    // PreConnectRun true.
                    Assert.True(remote.PreConnect(Host));
                    Assert.False(remote.IsConnected);
                    Assert.False(remote.CheckAvailability(Host, ""));
                    Assert.Equal("PAL3 Test Robot", driver.Services.GetConfigurationService().SystemInformation.SystemName);
                    Assert.Null(((PalPlusAppsService)driver.Services.GetService<IPalPlusAppsLauncherService>()).RobotProductVersion);
                    Assert.Equal(new[] { true }, preConnectRuns);

                    var duringConnect = new List<bool>();
                    using (var stream = File.OpenRead(SimulationDriverTests.TestRobotFile))
                    {
                        // Calls PreConnect from inside the connection's progress events. It
                        // returns false both times it is raised during this connect.
                        remote.ConnectionProgress += (sender, e) => duringConnect.Add(remote.PreConnect(stream));
                        remote.Connect(Host);
                    }
                    Assert.Equal(new[] { false, false }, duringConnect);
                }
            }
            using (var driver = ScriptingFactory.CreateDriver())
            using (var stream = File.OpenRead(SimulationDriverTests.TestRobotFile))
            {
                // Pre-connecting from a stream needs no server at all.
                Assert.True(driver.Services.GetService<IRemoteService>().PreConnect(stream));
                Assert.Equal("PAL3 Test Robot", driver.Services.GetConfigurationService().SystemInformation.SystemName);
            }
        }

        [Fact]
        public void ServerDriversNeverShowTheInformationCenterIcon()
        {
            using (var direct = DirectFactory.CreateServerDriver())
            using (var script = ScriptingFactory.CreateServerDriver("server"))
            {
                // Both kinds of server driver never show the icon. Only the scripting one provides
                // an apps launcher service.
                Assert.Equal(RobotInformationCenterIconMode.NeverShown, ((PalPlusDriver)direct).RobotInformationCenter.ShowDesktopInformationCenterIcon);
                Assert.Equal(RobotInformationCenterIconMode.NeverShown, ((PalPlusDriver)script).RobotInformationCenter.ShowDesktopInformationCenterIcon);
                Assert.Null(direct.Services.GetService<IPalPlusAppsLauncherService>());
                Assert.NotNull(script.Services.GetService<IPalPlusAppsLauncherService>());
            }
        }

        [Fact]
        public void ConnectErrors()
        {
            using (var direct = DirectFactory.CreateDriver())
            using (var script = ScriptingFactory.CreateDriver())
            {
                var remote = direct.Services.GetService<IRemoteService>();
                // An empty host is rejected with or without a role.
                Assert.Throws<ArgumentException>(() => remote.Connect(""));
                Assert.Throws<ArgumentException>(() => remote.Connect("", ClientRole.Client));
                // The scripting driver refuses to connect without a role, while the direct driver
                // fails with a communication error because no server is running. After both
                // failures the driver is not connected.
                Assert.Throws<DriverResourceNotAvaiableException>(() => script.Services.GetService<IRemoteService>().Connect(Host));
                Assert.Throws<DriverCommunicationException>(() => remote.Connect(Host, ClientRole.Client));
                Assert.False(remote.IsConnected);

                remote.AutoReconnect = true;
                Assert.True(remote.AutoReconnect);
            }
        }

        [Fact]
        public void ChangesOnTheRobotReachAConnectedDriversModuleDataUpdated()
        {
            using (var robot = new RobotServer(ConfigurationModuleTests.ModuleRobotFile, 64000))
            using (var driver = DirectFactory.CreateDriver())
            {
                var updates = new BlockingCollection<ModuleDataUpdateEventArgs>();
                driver.Services.GetConfigurationService().ModuleDataUpdated += (sender, e) => updates.Add(e);
                // Pre-connects first, then connects fully to the same server.
                Assert.True(driver.Services.GetService<IRemoteService>().PreConnect(Host));
                driver.Services.GetService<IRemoteService>().Connect(Host);
                var machine = robot.Machine;
                machine.AddObject("Wash2", "StandardWashDescription", new[] { "IWashStation" }, machine.GetObject("Rack1").ObjectId, null);
                machine.MoveTool(machine.GetObject("Tool2").ObjectId, machine.GetObject("Controller2").ObjectId, ToolHandlingTypes.AttachedToController);
                machine.SetParameter(machine.GetObject("Agitator1").ObjectId, "ActualTemperature", new PalQuantity(45.5, "°C"));

                var changes = new List<ModuleDataUpdateEventArgs>();
                // Takes up to five updates, waiting at most Wait for each. The loop stops early on
                // a timeout, so a missing update shows up as a shorter list in the assertion.
                while (changes.Count < 5 && updates.TryTake(out var update, Wait))
                {
                    changes.Add(update);
                }
                // Moving Tool2 yields three updates: the tool itself, ParkSlot2 with its Tool
                // parameter cleared to null, and Controller2.
                Assert.Equal(new[] { "Created Wash2", "Modified Tool2", "Modified ParkSlot2", "Modified Controller2", "Modified Agitator1" },
                             changes.Select(u => u.ChangeType + " " + u.Module.Name));
                Assert.Equal("Rack1", changes[0].Module.ParentObject.Name);
                Assert.Equal("Tool", changes[2].ParameterName);
                Assert.Null(changes[2].NewValue);
                Assert.Equal("ActualTemperature", changes[4].ParameterName);
                Assert.Equal("45.5 °C", ((Entities.Quantity)changes[4].NewValue).QuantityObject.ToString());
                // No sixth update arrives within 200 ms.
                Assert.False(updates.TryTake(out _, 200));
            }
        }

        [Fact]
        public void ASignalPacketOnTheRobotReachesAConnectedDriversNotifications()
        {
            using (var robot = new RobotServer(SignalTests.SignalRobotFile, 64000))
            using (var driver = DirectFactory.CreateDriver())
            {
                var received = new BlockingCollection<NotificationEventArgs>();
                ((PalPlusDriver)driver).NotificationReceived += (sender, e) => received.Add(e);
                driver.Services.GetService<IRemoteService>().Connect(Host);
                // A signals-only packet logged for GC1Inject becomes an InjectSignalRaised
                // notification addressed to that object.
                robot.Machine.LogPacket(new DataLoggingPacket(robot.Machine.GetObject("GC1Inject").ObjectId, DateTime.Now, "GC1Inject", SubscriptionTopics.SignalsOnly, true));

                Assert.True(received.TryTake(out var notification, Wait));
                Assert.Equal(PalPlusNotificationEvent.InjectSignalRaised, notification.EventType);
                Assert.Equal(new Uri("pal://robot/GC1Inject"), notification.Address);
            }
        }
    }
}

/*
 * Builds client drivers from a UserControlDataPacket that carries the test robot configuration
 * text and a NetTcp address of localhost:64000, once through the scripting factory and once
 * through the direct factory. The tests check that each driver takes its configuration and robot
 * address from the packet, and that the scripting factory refuses anything that is not a client
 * configuration packet.
 */
using System;
using System.IO;
using Telbezo.Palplus.Integration.Driver.Apps;
using Telbezo.Palplus.Integration.Driver.ClientServer;
using Telbezo.Palplus.Integration.Driver.Controls;
using Telbezo.Palplus.Integration.Driver.DataExchange;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Telbezo.Palplus.PalPlusApi.Remote;
using Xunit;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    public class ClientDriverTests
    {
        private static UserControlDataPacket CreatePacket()
        {
            var address = new PalRemoteAddress { Host = "localhost", Port = 64000, TransportProtocol = TransportProtocol.NetTcp };
            return new UserControlDataPacket(new ClientConfiguration(File.ReadAllText(SimulationDriverTests.TestRobotFile), address));
        }

        /// <summary>
        /// The scripting variant also offers the apps launcher, pointed at the packet's host, and
        /// shows the information center icon only when there is an issue.
        /// </summary>
        [Fact]
        public void ScriptClientDriverTakesConfigurationAndRobotAddressFromThePacket()
        {
            using (var driver = ScriptingFactory.CreateClientDriver(CreatePacket()))
            {
                Assert.True(driver.Services.GetService<IRemoteService>().IsConnected);
                Assert.Equal("PAL3 Test Robot", driver.Services.GetConfigurationService().SystemInformation.SystemName);
                Assert.Equal("localhost", driver.Services.GetService<IPalPlusAppsLauncherService>().RemoteAddress.Host);
                Assert.Equal(RobotInformationCenterIconMode.ShownOnIssueOnly, ((PalPlusDriver)driver).RobotInformationCenter.ShowDesktopInformationCenterIcon);
            }
        }

        /// <summary>
        /// The direct variant keeps the host on the driver itself and has no apps launcher, so
        /// GetService returns null for it instead of throwing.
        /// </summary>
        [Fact]
        public void DirectClientDriverTakesConfigurationFromThePacket()
        {
            using (var driver = DirectFactory.CreateClientDriver(CreatePacket()))
            {
                Assert.True(driver.Services.GetService<IRemoteService>().IsConnected);
                Assert.Equal("PAL3 Test Robot", driver.Services.GetConfigurationService().SystemInformation.SystemName);
                Assert.Equal("localhost", ((PalPlusDriver)driver).HostAddress.Host);
                Assert.Null(driver.Services.GetService<IPalPlusAppsLauncherService>());
            }
        }

        /// <summary>
        /// A null packet, a packet of another type, and a UserControlDataPacket whose text is not a
        /// client configuration are all refused with ArgumentException; only the null case checks
        /// the message text.
        /// </summary>
        [Fact]
        public void ScriptClientDriverRejectsOtherPackets()
        {
            var error = Assert.Throws<ArgumentException>(() => ScriptingFactory.CreateClientDriver(null));
            Assert.Equal("clientConfigurationPacket must be a UserControlDataPacket", error.Message);
            Assert.Throws<ArgumentException>(() => ScriptingFactory.CreateClientDriver(new ExchangeDataPackage()));
            Assert.Throws<ArgumentException>(() => ScriptingFactory.CreateClientDriver(new UserControlDataPacket("not a client configuration")));
        }
    }
}

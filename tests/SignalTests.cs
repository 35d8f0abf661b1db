/*
 * Fires signal packets into the simulated machine of a driver built from the signal robot file and
 * checks what the driver does with them. Checked are the notifications it raises, with their event
 * type, raw state and timestamp, and the waits it releases through ISignalProcessor.WaitForSignal.
 * Fire logs a packet for a named object, Record collects NotificationReceived events, and WaitFor
 * runs a blocking wait on its own task so the test thread can keep firing. Direct drivers treat
 * the inject signals of the configured GC and LC as inject signals; script drivers do so only for
 * the GC role they connect with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.AutomatedActions;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Xunit;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    public class SignalTests
    {
        internal static readonly string SignalRobotFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurations", "SignalRobot.xml");
        /// <summary>
        /// Used to show that a waiter is still blocked.
        /// </summary>
        private static readonly TimeSpan Short = TimeSpan.FromMilliseconds(200);

        private static void Fire(Machine machine, string signal, object data = null)
        {
            // The packet carries the object's id, the current time, the signal name and the
            // SignalsOnly topic. The data defaults to true when none is given.
            machine.LogPacket(new DataLoggingPacket(machine.GetObject(signal).ObjectId, DateTime.Now, signal, SubscriptionTopics.SignalsOnly, data ?? true));
        }

        private static List<NotificationEventArgs> Record(IPalPlusDriver driver)
        {
            // Most tests read this list right after Fire, so they rely on notifications being
            // raised before Fire returns.
            var received = new List<NotificationEventArgs>();
            ((PalPlusDriver)driver).NotificationReceived += (sender, e) => received.Add(e);
            return received;
        }

        private static Task WaitFor(IPalPlusDriver driver, Machine machine, string signal)
        {
            var reference = machine.GetObject(signal).GetReference();
            // LongRunning gives the blocking wait its own thread instead of tying up a pool
            // thread.
            return Task.Factory.StartNew(() => driver.Services.GetService<ISignalProcessor>().WaitForSignal(reference, TimeSpan.FromMilliseconds(20)),
                                         TaskCreationOptions.LongRunning);
        }

        [Fact]
        public void WaitForSignalReturnsOnTheSignalsNextPacket()
        {
            using (var driver = DirectFactory.CreateSimpleSimulationDriver(SignalRobotFile, null))
            {
                var machine = SimulationDriverTests.MachineOf(driver);
                var waiter = WaitFor(driver, machine, "Ready");
                // The waiter stays blocked until Ready fires; a packet for a different signal does
                // not release it.
                Assert.False(waiter.Wait(Short));
                Fire(machine, "GC1Inject");
                Assert.False(waiter.Wait(Short));
                Fire(machine, "Ready");
                Assert.True(waiter.Wait(TimeSpan.FromSeconds(5)));

                waiter = WaitFor(driver, machine, "Ready");
                Assert.False(waiter.Wait(Short));
                // A test pulse on the signal releases a waiter just as a real packet does.
                driver.Services.GetService<ISignalProcessor>().TestPulseSignal(machine.GetObject("Ready").ObjectId);
                Assert.True(waiter.Wait(TimeSpan.FromSeconds(5)));

                // A disconnect releases every waiter of the signal.
                var waiters = new[] { WaitFor(driver, machine, "Ready"), WaitFor(driver, machine, "Ready") };
                // Both waiters stay blocked until the disconnect.
                Assert.False(Task.WaitAll(waiters, Short));
                driver.Services.GetService<IRemoteService>().Disconnect();
                Assert.True(Task.WaitAll(waiters, TimeSpan.FromSeconds(5)));
            }
        }

        [Fact]
        public void DirectDriverNotifiesTheInjectSignalsOfEveryGcAndLc()
        {
            using (var driver = DirectFactory.CreateSimpleSimulationDriver(SignalRobotFile, null))
            {
                var received = Record(driver);
                var machine = SimulationDriverTests.MachineOf(driver);
                var before = DateTime.Now;
                foreach (var signal in new[] { "GC1Inject", "LC1Inject1", "LC1Inject2", "LC1Inject3", "LC1Inject4" })
                {
                    Fire(machine, signal);
                }
                // The state false gives RawState false; the integer 1 gives RawState null.
                Fire(machine, "Ready", false);
                Fire(machine, "Ready", 1);

                Assert.Equal(new[] { "GC1Inject", "LC1Inject1", "LC1Inject2", "LC1Inject3", "LC1Inject4", "Ready", "Ready" },
                             received.Select(e => e.Address.Segments.Last()));
                Assert.All(received.Take(5), e => Assert.Equal(PalPlusNotificationEvent.InjectSignalRaised, e.EventType));
                Assert.All(received.Skip(5), e => Assert.Equal(PalPlusNotificationEvent.SignalRaised, e.EventType));
                // Starting at the fifth notification: LC1Inject4 with the default true, then Ready
                // false, then Ready with 1, which reads as null.
                Assert.Equal(new bool?[] { true, false, null }, received.Skip(4).Select(e => e.RawState));
                Assert.Equal(new Uri("pal://robot/GC1Inject"), received[0].Address);
                // Each timestamp lies between the moment before firing and the check itself.
                Assert.All(received, e => Assert.InRange(e.TimeStamp, before, DateTime.Now));
            }
        }

        [Fact]
        public void ScriptDriverNotifiesOnlyTheInjectSignalOfItsGcRole()
        {
            using (var driver = ScriptingFactory.CreateSimpleSimulationDriver(SignalRobotFile))
            {
                var received = Record(driver);
                var machine = SimulationDriverTests.MachineOf(driver);
                Fire(machine, "GC1Inject");
                // Before connecting with a role, even GC1Inject is reported only as a plain
                // SignalRaised.
                Assert.Equal(PalPlusNotificationEvent.SignalRaised, received.Single().EventType);

                var remote = driver.Services.GetService<IRemoteService>();
                remote.Disconnect();
                // After reconnecting with the role "GC1", GC1Inject becomes an inject signal,
                // while LC1Inject1 stays a plain signal.
                remote.Connect(IPAddress.None.ToString(), "GC1");
                received.Clear();
                Fire(machine, "GC1Inject");
                Fire(machine, "LC1Inject1");
                Assert.Equal(new[] { PalPlusNotificationEvent.InjectSignalRaised, PalPlusNotificationEvent.SignalRaised },
                             received.Select(e => e.EventType).ToArray());
            }
        }

        [Fact]
        public void AnUnknownSignalIdIsNotNotified()
        {
            using (var driver = DirectFactory.CreateSimpleSimulationDriver(SignalRobotFile, null))
            {
                var received = Record(driver);
                // A packet whose id matches no object raises no notification.
                SimulationDriverTests.MachineOf(driver).LogPacket(new DataLoggingPacket(Guid.NewGuid(), DateTime.Now, "Unknown", SubscriptionTopics.SignalsOnly, true));
                Assert.Empty(received);
            }
        }

        [Fact]
        public void AddingAnLcMakesItsSignalAnInjectSignal()
        {
            using (var driver = DirectFactory.CreateSimpleSimulationDriver(SignalRobotFile, null))
            {
                var received = Record(driver);
                var machine = SimulationDriverTests.MachineOf(driver);
                machine.AddObject("LC2Inject", "SignalDescription", null, Guid.Empty, null);
                // The new LC links its Injected2 property to the new signal. The driver picks this
                // up some time later, so the loop fires again every 50 ms, up to 100 times, until
                // an inject notification shows up.
                machine.AddObject("LC2", "LCDescription", null, Guid.Empty,
                                  new Dictionary<string, object> { { "Injected2", machine.GetObject("LC2Inject").GetReference() } });
                for (int i = 0; i < 100 && !received.Any(e => e.EventType == PalPlusNotificationEvent.InjectSignalRaised); i++)
                {
                    Thread.Sleep(50);
                    Fire(machine, "LC2Inject");
                }
                Assert.Equal(PalPlusNotificationEvent.InjectSignalRaised, received.Last().EventType);
            }
        }

        [Fact]
        public void DisconnectReleasesTheSubscriptionsAndAPreConnectMakesNone()
        {
            using (var driver = DirectFactory.CreateSimpleSimulationDriver(SignalRobotFile, null))
            {
                var received = Record(driver);
                var machine = SimulationDriverTests.MachineOf(driver);
                var waiter = WaitFor(driver, machine, "Ready");
                Assert.False(waiter.Wait(Short));
                Fire(machine, "Ready");
                Assert.True(waiter.Wait(TimeSpan.FromSeconds(5)));
                received.Clear();

                var remote = driver.Services.GetService<IRemoteService>();
                // After the disconnect and the PreConnect, firing Ready raises no notification,
                // because PreConnect succeeds without subscribing.
                remote.Disconnect();
                Fire(machine, "Ready");
                using (var stream = File.OpenRead(SignalRobotFile))
                {
                    Assert.True(remote.PreConnect(stream));
                }
                Fire(machine, "Ready");
                Assert.Empty(received);
                // A wait is still released after PreConnect, even though no notifications are
                // raised.
                waiter = WaitFor(driver, machine, "Ready");
                Assert.False(waiter.Wait(Short));
                Fire(machine, "Ready");
                Assert.True(waiter.Wait(TimeSpan.FromSeconds(5)));
            }
        }
    }
}

/*
 * Checks the driver's configuration service against a simulated robot loaded from ModuleRobot.xml.
 * Each test changes the simulation's Machine directly and then checks the module cache, the
 * recorded module updates and the more specific configuration events. xUnit creates a new instance
 * for every test, so the field initializers and the constructor give each test its own driver and
 * event subscription, and Dispose releases the driver afterwards. The constructor attaches to
 * ModuleDataUpdated before any test step runs. Collect adds further subscriptions whose lists keep
 * filling as events are raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telbezo.Palplus.Integration.Driver.Controls.Collectors;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Telbezo.Palplus.Integration.Driver.Implementation.Configuration;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.Integration.Driver.Modules;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Xunit;
using PalQuantity = Telbezo.Palplus.Base.Units.Quantity;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    public class ConfigurationModuleTests : IDisposable
    {
        /// <summary>
        /// Resolved against the test output directory. ConnectionTests also starts a RobotServer
        /// from this same file, so a change to its layout affects both classes.
        /// </summary>
        internal static readonly string ModuleRobotFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurations", "ModuleRobot.xml");

        /// <summary>
        /// Built in a field initializer so the driver exists before the constructor reads its
        /// services.
        /// </summary>
        private readonly IPalPlusDriver driver = DirectFactory.CreateSimpleSimulationDriver(ModuleRobotFile, null);
        private readonly IPalPlusConfigurationService configuration;
        private readonly Machine machine;
        /// <summary>
        /// Filled by the constructor's handler in the order events are raised. Tests index into it
        /// with updates[0], updates[1] and Last(), so the order of machine calls in a test fixes
        /// the expected positions.
        /// </summary>
        private readonly List<ModuleDataUpdateEventArgs> updates = new List<ModuleDataUpdateEventArgs>();

        public ConfigurationModuleTests()
        {
            configuration = driver.Services.GetConfigurationService();
            // Gives the simulated machine behind the driver, so tests can change robot state
            // without going through the driver API and then watch the configuration service react.
            machine = SimulationDriverTests.MachineOf(driver);
            // Attached before any test step, so no update raised by a later machine call is
            // missed.
            configuration.ModuleDataUpdated += (sender, e) => updates.Add(e);
        }

        public void Dispose()
        {
            driver.Dispose();
        }

        /// <summary>
        /// Reads the id from the machine, so assertions compare cached modules against the
        /// machine's own objects.
        /// </summary>
        private Guid Id(string name)
        {
            return machine.GetObject(name).ObjectId;
        }

        private Module Cached(string name)
        {
            // SingleOrDefault gives null when no cached module has the name, which tests use to
            // detect deletions. It throws if two modules share a name.
            return configuration.QueryModules<Module>().SingleOrDefault(m => m.Name == name);
        }

        /// <summary>
        /// Adds a handler that records each event argument and returns the live list. A delegate is
        /// taken because C# cannot pass an event itself as an argument.
        /// </summary>
        private static List<T> Collect<T>(Action<EventHandler<T>> subscribe)
        {
            var raised = new List<T>();
            subscribe((sender, e) => raised.Add(e));
            return raised;
        }

        [Fact]
        public void QueriesGiveTheModulesWithTheirObjectsAndRelations()
        {
            Assert.Equal("Wash1", configuration.QueryModules<IWashStation>().Single().Name);
            Assert.Equal("Tray1", configuration.QueryModules<ITray>().Single().Name);
            // The expected arrays also fix the order QueryModules returns tools and park slots in.
            Assert.Equal(new[] { "Tool1", "Tool2" }, configuration.QueryModules<ITool>().Select(t => t.Name));
            Assert.Equal(new[] { "ParkSlot1", "ParkSlot2" }, configuration.QueryModules<IParkSlot>().Select(s => s.Name));
            var drive = configuration.QueryModules<ValveDrive>().Single();

            Assert.Equal(ValveDrive.TypeName, drive.ModuleTypeName);
            Assert.Equal(Id("ValveDrive1"), drive.ObjectId);
            // The module and its data object carry the same machine id, and the drive has no
            // parent because it sits at the top level.
            Assert.Equal(Id("ValveDrive1"), drive.DataObject.ObjectId);
            Assert.Equal(ValveDrive.TypeName, drive.Definition.Name);
            Assert.True(drive.Parameters.GetValue<bool>("ShowLocation"));
            Assert.Null(drive.ParentObject);
            Assert.Equal(new[] { "Valve1", "Valve2" }, drive.Children.Select(c => c.Name));
            var valve = drive.Children.First();
            // Children point back to the very same cached drive instance, not to a copy.
            Assert.Same(drive, valve.ParentObject);
            // GetModule on a cached module returns that same instance, and on null it returns null
            // instead of throwing.
            Assert.Same(valve, configuration.GetModule(valve));
            Assert.Null(configuration.GetModule(null));
        }

        [Fact]
        public void ObjectChangesUpdateTheCacheAndRaiseTheirChangeType()
        {
            machine.AddObject("Wash2", "StandardWashDescription", new[] { "IWashStation" }, Guid.Empty, null);
            machine.MoveTool(Id("Tool2"), Id("Controller2"), ToolHandlingTypes.AttachedToController);
            // Removing Incubator1 also drops its child Agitator1 from the cache. The expected
            // order below shows the child's deletion raised before the parent's.
            machine.RemoveObject(Id("Incubator1"));

            Assert.Equal(new[] { "Wash1", "Wash2" }, configuration.QueryModules<StandardWashStation>().Select(w => w.Name));
            Assert.Equal("Controller2", Cached("Tool2").ParentObject.Name);
            Assert.Null(Cached("Agitator1"));
            Assert.Null(Cached("Incubator1"));
            // Parameter-level updates carry a ParameterName. Keeping only those with null leaves
            // the whole-module changes: one for each created, moved or deleted object.
            var changes = updates.Where(u => u.ParameterName == null).Select(u => u.ChangeType + " " + u.Module.Name);
            Assert.Equal(new[] { "Created Wash2", "Modified Tool2", "Deleted Agitator1", "Deleted Incubator1" }, changes);
        }

        [Fact]
        public void TrayChangesReachTheCacheAndTheTraySystemEvent()
        {
            var trayChanges = Collect<TraySystemChangeEventArgs>(h => configuration.TraySystemChanged += h);
            // Parent Rack1 with SlotIndex 4 yields the location "Rack1:Slot4" asserted below.
            var added = machine.AddObject("Tray2", "TrayDescription", new[] { "ITray" }, Id("Rack1"),
                                          new Dictionary<string, object> { { "Rows", 2 }, { "Columns", 5 }, { "SlotIndex", 4 } });
            // A container and a slot inside it raise TraySystemChanged too, with AffectedPart
            // Container or Slot and the rack's name as Location.
            machine.AddObject("Rack2", "TrayHolderDescription", new[] { "IContainer" }, Guid.Empty, null);
            machine.AddObject("Slot1", "SlotDescription", new[] { "ISlot" }, Id("Rack2"), null);

            var tray = configuration.QueryModules<ITray>().Single(t => t.Name == "Tray2");
            Assert.Same(tray, trayChanges[0].Tray);
            // updates[0] is the tray's creation, so the same cached instance arrives on both the
            // module stream and the tray stream.
            Assert.Same(tray, updates[0].Module);
            Assert.Equal("Rack1", ((IModule)tray).ParentObject.Name);
            // GetVial lives on the concrete base service, hence the cast. Index 7 on Tray2 gives
            // the location text "Tray2:7".
            Assert.Equal("Tray2:7", ((PalPlusConfigurationBaseService)configuration).GetVial(added.GetReference().Address, 7).Location);
            Assert.Equal(new[] { "Created Tray Rack1:Slot4", "Created Container Rack2", "Created Slot Rack2" },
                         trayChanges.Select(c => c.ChangeType + " " + c.AffectedPart + " " + c.Location));

            // Deletion is raised on both streams and still carries the cached tray instance that
            // was just removed.
            machine.RemoveObject(added.ObjectId);
            Assert.Equal(ModuleDataChangeType.Deleted, trayChanges.Last().ChangeType);
            Assert.Same(tray, trayChanges.Last().Tray);
            Assert.Equal(ModuleDataChangeType.Deleted, updates.Last().ChangeType);
            Assert.DoesNotContain(configuration.QueryModules<ITray>(), t => t.Name == "Tray2");
        }

        [Fact]
        public void ParameterDataLogsGiveTheCachedOldValueAndTheNewValue()
        {
            // Kept in a variable so the test can check that the new value is handed on by
            // reference (Assert.Same).
            var temperature = new PalQuantity(45.5, "°C");
            machine.SetParameter(Id("Agitator1"), "ActualTemperature", temperature);
            machine.SetParameter(Id("Agitator1"), "Speed", 500);

            Assert.Equal("ActualTemperature", updates[0].ParameterName);
            Assert.Equal(Id("Agitator1"), updates[0].ObjectId);
            // OldValue is what the cache held before the change, 40.0 in this configuration.
            // Quantities come wrapped in Entities.Quantity, whose QuantityObject holds the unit
            // quantity.
            Assert.Equal(40.0, ((PalQuantity)((Entities.Quantity)updates[0].OldValue).QuantityObject).Value);
            Assert.Same(temperature, ((Entities.Quantity)updates[0].NewValue).QuantityObject);
            // Plain integers pass through unwrapped: the old value is 250 and the new one is 500,
            // which the cache then holds.
            Assert.Equal(250, updates[1].OldValue);
            Assert.Equal(500, updates[1].NewValue);
            Assert.Equal(500, Cached("Agitator1")["Speed"]);
        }

        [Fact]
        public void ToolHandlingRaisesParkStationAndHeadChangesBelowAnArm()
        {
            var parked = Collect<ParkStationToolChangeEventArgs>(h => configuration.ToolOnParkStationChanged += h);
            var onHead = Collect<HeadToolChangeEventArgs>(h => configuration.ToolOnHeadChanged += h);

            // Parking raises one park-station event that gives the station by name and the slot
            // and tool as cached modules. It also raises one head event for Controller1 that holds
            // no tool.
            machine.MoveTool(Id("Tool1"), Id("ParkSlot1"), ToolHandlingTypes.ParkedAtParkStation);
            Assert.Equal("ParkStation1", parked.Single().ParkStation);
            Assert.Same(Cached("ParkSlot1"), parked.Single().ParkSlot);
            Assert.Same(Cached("Tool1"), parked.Single().Tool);
            Assert.Same(Cached("ParkSlot1"), Cached("Tool1").ParentObject);
            // The head lets go of the tool.
            Assert.Null(onHead.Single().Tool);
            Assert.Equal(Id("Controller1"), onHead.Single().ObjectId);

            // Fetching the tool back raises a second park event with a null Tool, meaning the slot
            // is now empty, and a head event for the Left head that holds Tool1.
            machine.MoveTool(Id("Tool1"), Id("Controller1"), ToolHandlingTypes.AttachedToController);
            Assert.Null(parked[1].Tool);
            Assert.Same(Cached("ParkSlot1"), parked[1].ParkSlot);
            Assert.Null(Cached("ParkSlot1")["Tool"]);
            Assert.Equal(PalPlusResourceType.Left, onHead[1].Head);
            Assert.Same(Cached("Tool1"), onHead[1].Tool);
            Assert.Equal(Id("Controller1"), onHead[1].ObjectId);

            // Controller2 is below no arm: no head change, and no parameter update either.
            updates.Clear();
            machine.MoveTool(Id("Tool2"), Id("Controller2"), ToolHandlingTypes.AttachedToController);
            Assert.Equal(2, onHead.Count);
            // What remains is Tool2's module change (null parameter name) and a single Tool
            // parameter update.
            Assert.Equal(new[] { null, "Tool" }, updates.Select(u => u.ParameterName));
            // Controller2 now holds Tool2 as its only child.
            Assert.Same(Cached("Tool2"), Cached("Controller2").Children.Single());
        }

        [Fact]
        public void ValveParametersRaiseTheValveEvents()
        {
            var status = Collect<SwitchValveStatusChangedEventArgs>(h => configuration.SwitchValveStatusChanged += h);
            var port = Collect<SelectorValvePortChangedEventArgs>(h => configuration.SelectorValvePortChanged += h);
            // Status 1 arrives in the event as PositionB, while the port number 3 is passed on
            // unchanged. Each event carries the cached valve module.
            machine.SetParameter(Id("Valve1"), "Status", 1);
            machine.SetParameter(Id("Valve2"), "Port", 3);

            Assert.Equal(PalPlusValveDriveStatusType.PositionB, status.Single().Status);
            Assert.Same(Cached("Valve1"), status.Single().Module);
            Assert.Equal(3, port.Single().Port);
            Assert.Same(Cached("Valve2"), port.Single().Module);
        }

        [Fact]
        public void NoEventsAfterDisconnecting()
        {
            // After the disconnect the machine still changes, but the service forwards nothing, so
            // the updates list stays empty.
            driver.Services.GetService<IRemoteService>().Disconnect();
            machine.SetParameter(Id("Agitator1"), "Speed", 500);
            machine.AddObject("Wash2", "StandardWashDescription", new[] { "IWashStation" }, Guid.Empty, null);

            Assert.Empty(updates);
        }

        [Fact]
        public void SampleLocationsRoundTripThroughTheConfiguration()
        {
            // This configuration has exactly one TrayModule, so Single holds.
            var tray = configuration.QueryModules<TrayModule>().Single();
            var address = tray.DataObject.GetReference().Address;
            var parameters = new ParameterCollection();
            // Stores the location of vial 54 in the parameters. GetLocation then resolves it back
            // through the configuration service to the same tray address and index.
            parameters.SetLocation(((PalPlusConfigurationBaseService)configuration).GetVial(address, 54));

            var location = parameters.GetLocation(configuration);
            Assert.Equal(address, location.TrayAddress);
            Assert.Equal(54, location.Index);
            Assert.Equal("Tray1:54", location.Location);
            // A collection with no location set gives null instead of throwing.
            Assert.Null(new ParameterCollection().GetLocation(configuration));
        }

        [Fact]
        public void CollectorsHandOnTheirEntriesWhileActive()
        {
            // Three collectors on the same driver. Each one raises DataCollected only between
            // Activate and Deactivate.
            var temperature = new TemperatureChartControlCollector(driver);
            var valves = new ValveDrivesControlCollector(driver);
            var tools = new ToolStatusControlCollector(driver);
            var entries = new List<ControlDataEventArgs>();
            foreach (var collector in new ControlDataCollector[] { temperature, valves, tools })
            {
                // Subscribed before Activate, so no entry raised on activation is lost.
                collector.DataCollected += (sender, e) => entries.Add(e);
                collector.Activate();
            }

            var quantity = new PalQuantity(45.5, "°C");
            machine.SetParameter(Id("Agitator1"), "ActualTemperature", quantity);
            // Only the temperature collector reacts, so there is a single entry. Its Key is a
            // string dictionary describing the object, including its parent Incubator1, and its
            // Value is the quantity instance itself.
            var chart = (Dictionary<string, string>)entries.Single().Key;
            Assert.Equal(new[] { "Agitator1", Id("Agitator1").ToString(), "Agitator", "Incubator1" },
                         new[] { chart["Name"], chart["GUID"], chart["Description"], chart["Parent"] });
            Assert.Same(quantity, entries.Single().Value);

            entries.Clear();
            machine.SetParameter(Id("Valve1"), "Status", 1);
            machine.SetParameter(Id("Valve2"), "Port", 3);
            // All three valve entries name the drive's GUID, ValveDrive1, even for the valves' own
            // changes. The changed field follows as name and value, for example Status=PositionB.
            machine.SetParameter(Id("ValveDrive1"), "ShowLocation", false);
            var guid = Id("ValveDrive1").ToString();
            Assert.Equal(new[] { "GUID=" + guid + " Status=PositionB", "GUID=" + guid + " Port=3", "GUID=" + guid + " ShowLocation=False" },
                         entries.Select(e => string.Join(" ", ((Dictionary<string, string>)e.Key).Select(p => p.Key + "=" + p.Value))));

            entries.Clear();
            // The two moves give four tool entries. entries[1] is the head letting go, entries[2]
            // is the exchange with controller and tool GUIDs and an editable dictionary, and
            // entries[3] is the head now holding Tool1 with its smart object Syringe1.
            machine.MoveTool(Id("Tool1"), Id("ParkSlot1"), ToolHandlingTypes.ParkedAtParkStation);
            machine.MoveTool(Id("Tool1"), Id("Controller1"), ToolHandlingTypes.AttachedToController);
            // The head that lets go of the tool reports no tool.
            Assert.Equal(new object[] { null, null, null, null }, ((Dictionary<object, object>)entries[1].Key).Values);
            var exchanged = (Dictionary<object, object>)entries[2].Key;
            Assert.Equal(Id("Controller1").ToString(), exchanged["ToolControlGUID"]);
            Assert.Equal(Id("Tool1").ToString(), exchanged["ToolGUID"]);
            Assert.True(((Dictionary<string, object>)exchanged["EditableDict"]).ContainsKey("Volume"));
            var head = (Dictionary<object, object>)entries[3].Key;
            Assert.Equal("Tool1", ((IMachineObjectData)head["Tool"]).Name);
            Assert.Equal("Syringe1", ((IMachineObjectData)head["SmartObject"]).Name);
            Assert.Equal("SmartSyringeDescription", ((IMachineObjectDescriptionData)head["Description"]).DescriptionName);
            Assert.Equal("SyringeToolDescription", ((IMachineObjectDescriptionData)head["ToolDescription"]).DescriptionName);
            Assert.Equal(4, entries.Count);

            // A smart SPME chip is the tool itself, held by its controller.
            entries.Clear();
            // Adding the SPME object under Controller2 gives a single entry whose ToolGUID is the
            // new object itself.
            var spme = machine.AddObject("Spme1", "SmartSpmeDescription", null, Id("Controller2"), null);
            var chip = (Dictionary<object, object>)entries.Single().Key;
            Assert.Equal(spme.ObjectId.ToString(), chip["ToolGUID"]);
            Assert.Equal(Id("Controller2").ToString(), chip["ToolControlGUID"]);

            entries.Clear();
            // After Deactivate the same temperature change produces no entry.
            foreach (var collector in new ControlDataCollector[] { temperature, valves, tools })
            {
                collector.Deactivate();
            }
            machine.SetParameter(Id("Agitator1"), "ActualTemperature", quantity);
            Assert.Empty(entries);
        }
    }
}

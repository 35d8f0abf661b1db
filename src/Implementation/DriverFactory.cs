/*
 * Builds a PalPlusDriver and its services from a DriverApiType flag set plus settings held in the
 * public properties, which are read at creation time and so must be set before a Create call.
 * Create() first derives a service factory from the flags: a remote NetTcp connection when
 * Simulation is absent, or simulated offline services filled from Configuration when it is
 * present; Create(factory) skips that step and uses the caller's factory. Both routes go through
 * CreateInternal, which logs, calls CreateDriver and then applies the icon mode. CreateDriver
 * attaches the Script and/or Direct API layers, builds configuration, remote, scheduler, direct
 * and apps services from one factory and registers them in the driver's ServiceLocator. It also
 * registers an offline configuration service backed by a second, independent simulated factory.
 */
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Integration.Driver.Apps;
using Telbezo.Palplus.Integration.Driver.Configuration;
using Telbezo.Palplus.Integration.Driver.Controls;
using Telbezo.Palplus.Integration.Driver.Direct;
using Telbezo.Palplus.Integration.Driver.Implementation.Apps;
using Telbezo.Palplus.Integration.Driver.Implementation.Configuration;
using Telbezo.Palplus.Integration.Driver.Implementation.Direct;
using Telbezo.Palplus.Integration.Driver.Implementation.Scheduler;
using Telbezo.Palplus.Integration.Driver.Scheduled;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.Scheduler;
using Telbezo.Palplus.Scheduler.Remote;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    /// <summary>
    /// Provides a service class to create Drivers.
    /// </summary>
    internal class DriverFactory
    {
        /// <summary>
        /// One static logger is shared by every factory instance and also receives the component
        /// information written by CreateInternal.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverFactory" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="description">The description.</param>
        internal DriverFactory(DriverApiType type, string description)
        {
            this.Type = type;
            this.Description = description;
            // Defaults for a new factory: the desktop icon appears only on issues and an apps
            // launcher service is registered; callers change either property before creating a
            // driver.
            this.ShowDesktopInformationCenter = RobotInformationCenterIconMode.ShownOnIssueOnly;
            this.HasAppsLauncherService = true;
        }

        /// <summary>
        /// Defines a flag if synchronization and notification events should be simulated.
        /// </summary>
        public Boolean EnableSimulatedNotificationUpdates { get; set; }

        /// <summary>
        /// Handed to ScriptApiLayer only when Type includes ScriptApi; it is passed through
        /// unchanged, so a null value reaches the layer as null.
        /// </summary>
        public IEnumerable<IScriptExtensionProvider> ScriptExtensions { get; set; }

        /// <summary>
        /// Flag combination of Simulation, DirectApi and ScriptApi. Only the Create() path checks
        /// that DirectApi or ScriptApi is present; Create(factory) accepts any value.
        /// </summary>
        public DriverApiType Type { get; private set; }

        /// <summary>
        /// Allows to specify a constant delay time for activity executions when using simulation mode.
        /// </summary>
        public TimeSpan? ActivityExecutionSimulationDelayTime { get; set; }

        /// <summary>
        /// Returns the settings whether the notification center in the desktop should be shown at startup.
        /// </summary>
        public RobotInformationCenterIconMode ShowDesktopInformationCenter { get; set; }

        /// <summary>
        /// Returns the settings whether or not the Driver provides an <see cref="Apps.IPalPlusAppsLauncherService"/>.
        /// </summary>
        public bool HasAppsLauncherService { get; set; }

        /// <summary>
        /// The Description for this driver.
        /// </summary>
        public String Description { get; private set; }

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public Object Configuration { get; set; }

        /// <summary>
        /// Chooses the service factory from the Type flags and, in simulation mode, loads machine
        /// data into it. Remote mode never reads Configuration; simulation mode requires it.
        /// </summary>
        private IServiceFactory CreateServiceFactory()
        {
            Boolean simulation = VisibilityEnumFlagExtension.HasFlag(Type, DriverApiType.Simulation);
            Boolean directApi = VisibilityEnumFlagExtension.HasFlag(Type, DriverApiType.DirectApi);
            Boolean scriptApi = VisibilityEnumFlagExtension.HasFlag(Type, DriverApiType.ScriptApi);

            // For example Type = Simulation alone has neither API flag and is rejected here,
            // before any factory is created.
            if (!directApi && !scriptApi)
            {
                throw new ArgumentException("At least one API must be defined.", "type");
            }

            // In case of non simulation mode, initialize the service factory to connect to PalPlus in normal mode
            if (!simulation)
            {
                IServiceFactory serviceFactory = null;

                // DirectApi without ScriptApi connects with a freshly generated Guid on each call;
                // with ScriptApi the remote factory is wrapped so that scheduler services can be
                // resolved through it.
                if (!scriptApi)
                {
                    serviceFactory = PalPlusMachineServiceFactory.CreateRemote(TransportProtocol.NetTcp, Guid.NewGuid());
                }
                else
                {
                    serviceFactory = PalPlusMachineServiceFactory.CreateRemote(TransportProtocol.NetTcp);
                    serviceFactory = new RemoteSchedulerServiceFactory(serviceFactory);
                }

                return serviceFactory;
            }

            // Simulation path: offline services that apply the optional fixed activity delay and
            // simulated notification updates from the properties.
            IServiceFactory simulationFactory = PalPlusMachineServiceFactory.CreateSimulatedRemoteOffline(this.ActivityExecutionSimulationDelayTime, EnableSimulatedNotificationUpdates);

            // The mutable wrapper is what gets returned, so the ScriptApi branch below can
            // register scheduler services on top of the simulated machine services.
            MutableServiceFactory mutableFactory = new MutableServiceFactory(simulationFactory);

            IMachineOfflineService offlineMachineService = simulationFactory.GetService<IMachineOfflineService>();
            // The parameter fragment is set on the offline service before any machine data is
            // loaded into it.
            offlineMachineService.SynchronizedParameterFragment = Base.ParameterFramework.ParameterFragment.Full;

            // The simulated factory already exists when this check runs, so a missing
            // Configuration fails only after it has been built.
            if (Configuration == null)
            {
                throw new ArgumentNullException("Configuration");
            }

            LoadMachineData(offlineMachineService, Configuration);

            // System information is read back from the just-loaded data; when it is null, nothing
            // is logged.
            var systemInformation = simulationFactory.GetService<IMachineDataService>().GetSystemInformation();
            if (systemInformation != null)
            {
                logger.Info("Loaded Configuration {0} ProdV:{1} SoftV:{2}", new Object[] { systemInformation.Name, systemInformation.ProductVersion, systemInformation.SoftwareVersion, systemInformation });
            }

            if (scriptApi)
            {
                // A single OfflineSchedulerService instance, built over the simulated data, status
                // and simulation services, is registered under all four scheduler interfaces.
                var offlineScheduler = new OfflineSchedulerService(simulationFactory.GetService<IMachineDataService>(),
                                                                   simulationFactory.GetService<IMachineStatusService>(),
                                                                   simulationFactory.GetService<PalPlusApi.Simulation.ISimulationService>());

                mutableFactory.RegisterService(typeof(ISchedulerAdministrationService), offlineScheduler);
                mutableFactory.RegisterService(typeof(ISampleCreationService), offlineScheduler);
                mutableFactory.RegisterService(typeof(ISampleExecutionService), offlineScheduler);
                mutableFactory.RegisterService(typeof(ISchedulerTestingService), offlineScheduler);
            }

            // In simulation mode the caller receives the mutable wrapper, never the bare simulated
            // factory.
            return mutableFactory;
        }

        /// <summary>
        /// Creates the driver and its services from the given service factory.
        /// </summary>
        /// <param name="factory">The factory.</param>
        /// <param name="description">The description.</param>
        /// <returns>IPalPlusDriver.</returns>
        private IPalPlusDriver CreateDriver(IServiceFactory factory, String description)
        {
            // The driver is built from the Description property. The API layers are created before
            // any service so that the later steps can assign SchedulerService and DirectService to
            // them.
            var driver = new PalPlusDriver(this.Description, factory, Type);

            if (VisibilityEnumFlagExtension.HasFlag(Type, DriverApiType.ScriptApi))
            {
                driver.ScriptApi = new ScriptApiLayer(driver, ScriptExtensions);
            }

            if (VisibilityEnumFlagExtension.HasFlag(Type, DriverApiType.DirectApi))
            {
                driver.DirectApi = new DirectApiLayer(driver);
            }

            // Each machine service is resolved once here and the same instances are shared by the
            // configuration, remote, scheduler and direct services built below.
            IMachineRemoteService machineRemoteService = factory.GetService<IMachineRemoteService>();
            IMachineDataService machineDataService = factory.GetService<IMachineDataService>();
            IMachineControlService machineControlService = factory.GetService<IMachineControlService>();
            IMachineStatusService machineStatusService = factory.GetService<IMachineStatusService>();
            IMachineExecutionService machineExecutionService = factory.GetService<IMachineExecutionService>();
            IMachineMaintenanceService machineMaintenanceService = factory.GetService<IMachineMaintenanceService>();
            IDataLogsToEventsMediator mediator = factory.GetService<IDataLogsToEventsMediator>();

            var configurationService = new PalPlusConfigurationService(driver,
                                                                       machineRemoteService,
                                                                       machineDataService,
                                                                       machineMaintenanceService,
                                                                       machineExecutionService,
                                                                       machineControlService,
                                                                       machineStatusService,
                                                                       mediator);

            // Parameter prefetching is switched on by default for every driver this factory
            // creates.
            configurationService.PrefetchParametersDefault = true;

            // Services are registered in the driver's own locator, so each driver gets a separate
            // set of instances.
            ServiceLocator locator = driver.ServiceLocator;
            locator.RegisterService(typeof(IPalPlusConfigurationService), configurationService);
            locator.RegisterService(typeof(IRemoteService), new PalPlusRemoteService(driver, machineRemoteService));

            if (VisibilityEnumFlagExtension.HasFlag(Type, DriverApiType.ScriptApi))
            {
                ISampleExecutionService executionService = factory.GetService<ISampleExecutionService>();
                ISampleCreationService creationService = factory.GetService<ISampleCreationService>();
                ISchedulerAdministrationService adminService = factory.GetService<ISchedulerAdministrationService>();
                // Resolved through the non-generic overload; the as cast yields null when the
                // returned object is not an ISchedulerTestingService.
                ISchedulerTestingService testingService = factory.GetService(typeof(ISchedulerTestingService)) as ISchedulerTestingService;

                var schedulerService = new PalPlusDriverScheduledService(driver,
                                                                         machineRemoteService,
                                                                         adminService,
                                                                         creationService,
                                                                         executionService,
                                                                         testingService,
                                                                         machineDataService,
                                                                         machineControlService,
                                                                         machineStatusService);


                // Depends on the ScriptApi layer having been created at the start of this method
                // under the same flag.
                driver.ScriptApi.SchedulerService = schedulerService;
                locator.RegisterService(typeof(IPalPlusSchedulerService), schedulerService);
            }

            if (VisibilityEnumFlagExtension.HasFlag(Type, DriverApiType.DirectApi))
            {
                // The direct service takes its definitions manager from the configuration service,
                // so the configuration service must be built first.
                var directService = new PalPlusDriverDirectService(driver, configurationService.DefinitionsManager,
                    machineRemoteService,
                    machineDataService,
                    machineExecutionService,
                    machineControlService);

                driver.DirectApi.DirectService = directService;
                // Attach runs only after DirectService has been assigned to the layer.
                driver.DirectApi.Attach();
                locator.RegisterService(typeof(IPalPlusDirectService), directService);
            }

            // The host address is copied only when Configuration is a UserControlDataPacket
            // wrapping a ClientConfiguration with a non-null HostAddress; in every other case the
            // driver's HostAddress is left as the driver created it.
            var controlData = this.Configuration as UserControlDataPacket;
            if (controlData != null)
            {
                var config = controlData.Configuration as ClientServer.ClientConfiguration;
                if (config != null && config.HostAddress != null)
                {
                    driver.HostAddress.Host = config.HostAddress.Host;
                    driver.HostAddress.Port = config.HostAddress.Port;
                    driver.HostAddress.TransportProtocol = config.HostAddress.TransportProtocol;
                }
            }

            // True by default from the constructor; when it is false, no apps launcher is
            // registered.
            if (HasAppsLauncherService)
            {
                var appsLauncherService = new PalPlusAppsService(driver, machineRemoteService);
                locator.RegisterService(typeof(IPalPlusAppsLauncherService), appsLauncherService);
            }

            {
                // Offline configuration that is independent from the current remote or simulation configuration

                IServiceFactory offlineFactory = PalPlusMachineServiceFactory.CreateSimulatedRemoteOffline(this.ActivityExecutionSimulationDelayTime, EnableSimulatedNotificationUpdates);
                // This factory is created on every call, in remote mode as well, and no machine
                // data is loaded into it here.
                IMachineOfflineService offlineMachineService = offlineFactory.GetService<IMachineOfflineService>();
                offlineMachineService.SynchronizedParameterFragment = Base.ParameterFramework.ParameterFragment.Full;

                IMachineDataService offlineDataService = offlineFactory.GetService<IMachineDataService>();
                IMachineRemoteService offlineRemoteService = offlineFactory.GetService<IMachineRemoteService>();
                IMachineMaintenanceService offlineMaintenanceService = offlineFactory.GetService<IMachineMaintenanceService>();

                var configuration = new PalPlusOfflineConfigurationService(driver, offlineRemoteService, offlineDataService, offlineMaintenanceService, offlineMachineService);

                locator.RegisterService(typeof(IPalPlusOfflineConfigurationService), configuration);

                // Offline API is added only in DirectApi configurations, since they are not script configurations
                if (VisibilityEnumFlagExtension.HasFlag(Type, DriverApiType.DirectApi))
                {
                    // Built from the offline configuration's definitions manager and from services
                    // resolved again from the offline factory, never from the main factory.
                    var directService = new PalPlusOfflineDriverDirectService(driver, configuration.DefinitionsManager,
                        offlineFactory.GetService<IMachineRemoteService>(),
                        offlineFactory.GetService<IMachineDataService>(),
                        offlineFactory.GetService<IMachineExecutionService>(),
                        offlineFactory.GetService<IMachineControlService>());

                    locator.RegisterService(typeof(IPalPlusOfflineDirectService), directService);
                }
            }

            // The desktop icon mode has not been applied yet; CreateInternal sets it after this
            // returns.
            return driver;
        }

        /// <summary>
        /// Creates a driver using a service factory built from the current settings.
        /// </summary>
        /// <returns>IPalPlusDriver.</returns>
        internal IPalPlusDriver Create()
        {
            // Only this path validates the API flags and builds the factory from Configuration.
            return CreateInternal(CreateServiceFactory(), this.Description);
        }

        /// <summary>
        /// Creates the specified factory.
        /// </summary>
        /// <param name="factory">The factory.</param>
        /// <returns>IPalPlusDriver.</returns>
        internal IPalPlusDriver Create(IServiceFactory factory)
        {
            // The caller's factory is used as given; with ScriptApi set, it must supply the
            // scheduler services that CreateDriver requests.
            return CreateInternal(factory, this.Description);
        }

        /// <summary>
        /// Creates the specified factory with the given description of the <see cref="IPalPlusDriver" /> instance.
        /// </summary>
        /// <param name="factory">The service factory that provides local services.</param>
        /// <param name="description">The actual description to use.</param>
        /// <returns>IPalPlusDriver.</returns>
        private IPalPlusDriver CreateInternal(IServiceFactory factory, String description)
        {
            // Component information for this assembly is logged again on each creation.
            ServiceLogging.LogComponentInformation(logger, "PALplus Integration Driver", GetType().Assembly);

            logger.Info("Created Driver [{0}] InformationCenter:{1} AppsLauncher:{2} ({3})",
                                this.Type,
                                this.ShowDesktopInformationCenter,
                                this.HasAppsLauncherService,
                                description);

            // The cast holds because CreateDriver always constructs a PalPlusDriver.
            var driver = (PalPlusDriver) CreateDriver(factory, description);
            // Applied after construction, so it overrides the driver's own setting.
            driver.RobotInformationCenter.ShowDesktopInformationCenterIcon = ShowDesktopInformationCenter;
            return driver;
        }

        /// <summary>
        /// Picks the loader by the runtime type of data. The exact sentinel string is tested first,
        /// so it loads the built-in defaults instead of being opened as a file path.
        /// </summary>
        private static void LoadMachineData(IMachineOfflineService offlineDataMachineService, Object data)
        {
            // Calling Equals on the literal means a non-string data object simply compares false
            // and moves on to the type checks.
            if ("0.DEFAULT.CONFIGURATION.0".Equals(data))
            {
                logger.Debug("Loading DefaultConfiguration");
                using (IPalPlusDataProvider configuration = PalPlusConfigurationBaseService.GetDefaultConfigurationDataProvider())
                {
                    offlineDataMachineService.ReadConfiguration(configuration);
                }
            }
            else if(data is UserControlDataPacket)
            {
                // The packet's Configuration is cast directly, so any type other than
                // ClientConfiguration throws InvalidCastException here.
                logger.Debug("Loading UserControlDataPacket");
                ((ClientServer.ClientConfiguration)((UserControlDataPacket)data).Configuration).LoadMachineData(offlineDataMachineService);
            }
            else if (data is String)
            {
                logger.Debug("Loading Configuration " + data);

                // Any other string is treated as a file path; the file is opened read-only and
                // closed once loading finishes.
                using (var stream = File.OpenRead((String) data))
                {
                    OfflineControlConfiguration.LoadMachineDataFromStream(offlineDataMachineService, stream);
                }
            }
            else if (data is Stream)
            {
                logger.Debug("Loading Configuration from Stream");

                // The stream is read from its current position and is not disposed here, so the
                // caller keeps ownership of it.
                OfflineControlConfiguration.LoadMachineDataFromStream(offlineDataMachineService, (Stream) data);
            }
            else
            {
                // Reached for every other type, including a byte array or a non-packet
                // configuration object.
                throw new InvalidDataException("Invalid data object. Must be a UserControlDataPacket or a fileName or a stream of an offline configuration");
            }
        }
    }
}

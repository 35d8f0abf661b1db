using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceModel;

using NLog;

using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver.Entities;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Configuration
{
    /// <summary>
    /// Base of the configuration services: keeps the module cache and the system information of
    /// a machine and raises the configuration events.
    /// </summary>
    internal abstract class PalPlusConfigurationBaseService : ServiceBase, IDisposable
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private const string DefaultConfigurationResourceName = "DefaultConfiguration.xml";

        /// <summary>
        /// Provides the machine objects and the system information.
        /// </summary>
        protected IMachineDataService machineDataService;

        /// <summary>
        /// Provides maintenance functions such as backups and the robot's time.
        /// </summary>
        protected IMachineMaintenanceService machineMaintenanceService;

        /// <summary>
        /// The module cache; null until the service was first initialised.
        /// </summary>
        protected ModuleManager moduleManager;

        private readonly SystemInformation systemInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="PalPlusConfigurationBaseService"/> class.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <param name="machineRemoteService">The remote service of the machine.</param>
        /// <param name="machineDataService">The data service of the machine.</param>
        /// <param name="machineMaintenanceService">The maintenance service of the machine.</param>
        internal PalPlusConfigurationBaseService(PalPlusDriver driver, IMachineRemoteService machineRemoteService, IMachineDataService machineDataService, IMachineMaintenanceService machineMaintenanceService)
            : base(driver, machineRemoteService)
        {
            this.machineDataService = machineDataService;
            this.machineMaintenanceService = machineMaintenanceService;
            DefinitionsManager = new DefinitionsManager();
            systemInformation = new SystemInformation { MachineMaintenanceService = machineMaintenanceService };
        }

        /// <summary>
        /// Occurs when a module or one of its parameters changed.
        /// </summary>
        public event EventHandler<ModuleDataUpdateEventArgs> ModuleDataUpdated;

        /// <summary>
        /// Occurs when a head took or released a tool.
        /// </summary>
        public event EventHandler<HeadToolChangeEventArgs> ToolOnHeadChanged;

        /// <summary>
        /// Occurs when a tool was placed in or removed from a park slot.
        /// </summary>
        public event EventHandler<ParkStationToolChangeEventArgs> ToolOnParkStationChanged;

        /// <summary>
        /// Occurs when the port of a selector valve changed.
        /// </summary>
        public event EventHandler<SelectorValvePortChangedEventArgs> SelectorValvePortChanged;

        /// <summary>
        /// Occurs when the status of a switch valve changed.
        /// </summary>
        public event EventHandler<SwitchValveStatusChangedEventArgs> SwitchValveStatusChanged;

        /// <summary>
        /// Occurs when a container, tray or slot of the tray system changed.
        /// </summary>
        public event EventHandler<TraySystemChangeEventArgs> TraySystemChanged;

        /// <summary>
        /// Gets the module definitions of this service's modules.
        /// </summary>
        internal DefinitionsManager DefinitionsManager { get; private set; }

        /// <summary>
        /// Gets or sets whether parameters are fetched in advance by default.
        /// </summary>
        internal bool PrefetchParametersDefault { get; set; }

        /// <summary>
        /// Gets the tray system of the module cache; null until the service was first initialised.
        /// </summary>
        protected TrayConfiguration TrayConfiguration { get; private set; }

        /// <summary>
        /// Gets the network information of the robot.
        /// </summary>
        public INetworkInformation NetworkInformation
        {
            get { return new NetworkInformation(machineDataService); }
        }

        /// <summary>
        /// Gets the system information of the robot and the driver.
        /// </summary>
        public ISystemInformation SystemInformation
        {
            get { return systemInformation; }
        }

        /// <summary>
        /// Gets whether ModuleDataUpdated can be raised: the driver is connected and someone subscribed.
        /// </summary>
        protected bool CanFireModuleDataUpdated
        {
            get { return Driver.IsConnected && ModuleDataUpdated != null; }
        }

        /// <summary>
        /// Gets whether ToolOnParkStationChanged can be raised: the driver is connected and someone subscribed.
        /// </summary>
        protected bool CanFireToolOnParkStationChanged
        {
            get { return Driver.IsConnected && ToolOnParkStationChanged != null; }
        }

        /// <summary>
        /// Gets whether ToolOnHeadChanged can be raised: the driver is connected and someone subscribed.
        /// </summary>
        protected bool CanFireToolOnHeadChanged
        {
            get { return Driver.IsConnected && ToolOnHeadChanged != null; }
        }

        /// <summary>
        /// Gets a data provider of the configuration embedded in the driver; the caller disposes it.
        /// </summary>
        internal static IPalPlusDataProvider GetDefaultConfigurationDataProvider()
        {
            var stream = typeof(PalPlusConfigurationBaseService).Assembly.GetManifestResourceStream(DefaultConfigurationResourceName);
            return new PalPlusStreamDataProvider(stream, true);
        }

        /// <summary>
        /// Validates the configuration without plausibility checks.
        /// </summary>
        /// <returns>The validation messages.</returns>
        public abstract IEnumerable<IValidationMessage> ValidateConfiguration();

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        /// <param name="executePlausibilityChecks">true to run the robot's plausibility checks first.</param>
        /// <returns>The validation messages.</returns>
        public abstract IEnumerable<IValidationMessage> ValidateConfiguration(bool executePlausibilityChecks);

        /// <summary>
        /// Creates a backup of the robot.
        /// </summary>
        /// <param name="comments">The comments stored with the backup.</param>
        /// <returns>The content of the backup archive.</returns>
        public abstract byte[] CreateBackup(string comments);

        /// <summary>
        /// Gets the cached module that has the object id of the given module.
        /// </summary>
        /// <param name="child">The module to look up.</param>
        /// <returns>The module, or null for null or a module that is not cached.</returns>
        public IModule GetModule(IModule child)
        {
            var manager = moduleManager;
            if (child == null || manager == null)
            {
                return null;
            }

            return manager.GetCachedModule(child.ObjectId);
        }

        /// <summary>
        /// Gets the cached modules that are of the given type.
        /// </summary>
        /// <typeparam name="T">The module type or interface.</typeparam>
        /// <returns>A new list of the matching modules.</returns>
        public IEnumerable<T> QueryModules<T>()
        {
            var manager = moduleManager;
            if (manager == null)
            {
                return new List<T>();
            }

            return manager.Modules.OfType<T>().ToList();
        }

        /// <summary>
        /// Gets the sample position of a tray.
        /// </summary>
        /// <param name="trayAddress">The address of the tray.</param>
        /// <param name="sampleIndex">The index of the position in the tray.</param>
        internal ISamplePosition GetVial(Uri trayAddress, int sampleIndex)
        {
            var tray = QueryModules<TrayModule>().FirstOrDefault(t => t.DataObject.GetReference().Address == trayAddress);
            var rows = tray?.Parameters.GetValue<int>("Rows") ?? 0;
            var columns = tray?.Parameters.GetValue<int>("Columns") ?? 0;
            if (sampleIndex < 1 || sampleIndex > rows * columns)
            {
                return null;
            }
            return new SamplePosition(trayAddress, sampleIndex, tray.Name + ":" + sampleIndex);
        }

        /// <summary>
        /// Builds the module cache from the machine's objects and fills the system information.
        /// Runs on every connect.
        /// </summary>
        protected virtual void InitService()
        {
            try
            {
                var manager = new ModuleManager(DefinitionsManager);
                manager.Load(machineDataService.GetMachineObjects(ModelFields.All));
                moduleManager = manager;
                TrayConfiguration = new TrayConfiguration(manager);
                logger.Debug("Module cache built with {0} modules", manager.Modules.Count);

                FillSystemInformation(machineDataService.GetSystemInformation());
            }
            catch (PalException e)
            {
                throw RaiseDriverOperationFailed("Unable to read the configuration", e);
            }
            catch (CommunicationException e)
            {
                throw RaiseDriverCommunicationError(e);
            }
            catch (TimeoutException e)
            {
                throw RaiseDriverCommunicationError(e);
            }
        }

        /// <summary>
        /// Releases what InitService set up; the module cache and the system information stay
        /// as they were last read.
        /// </summary>
        protected virtual void ReleaseService()
        {
        }

        /// <summary>
        /// Releases the service.
        /// </summary>
        public virtual void Dispose()
        {
            ReleaseService();
        }

        /// <summary>
        /// Raises ModuleDataUpdated.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected void FireModuleDataUpdated(ModuleDataUpdateEventArgs args)
        {
            ModuleDataUpdated?.Invoke(this, args);
        }

        /// <summary>
        /// Raises ToolOnParkStationChanged.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected void FireToolOnParkStationChanged(ParkStationToolChangeEventArgs args)
        {
            ToolOnParkStationChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Raises ToolOnHeadChanged.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected void FireToolOnHeadChanged(HeadToolChangeEventArgs args)
        {
            ToolOnHeadChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Raises SwitchValveStatusChanged.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected void OnSwitchValveStatusChanged(SwitchValveStatusChangedEventArgs args)
        {
            SwitchValveStatusChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Raises SelectorValvePortChanged.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected void OnSelectorValvePortChanged(SelectorValvePortChangedEventArgs args)
        {
            SelectorValvePortChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Raises TraySystemChanged.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected void OnTraySystemChanged(TraySystemChangeEventArgs args)
        {
            TraySystemChanged?.Invoke(this, args);
        }

        private void FillSystemInformation(MachineSystemInformation machineInformation)
        {
            var assembly = typeof(PalPlusConfigurationBaseService).Assembly;
            systemInformation.DriverVersion = assembly.GetName().Version;
            systemInformation.DriverProductVersion = GetProductVersion(assembly);
            systemInformation.ResetPalTimeOffset();

            if (machineInformation != null)
            {
                systemInformation.SystemName = machineInformation.Name;
                systemInformation.AutosamplerProductVersion = machineInformation.ProductVersion;
                systemInformation.AutosamplerSoftwareVersion = string.IsNullOrEmpty(machineInformation.SoftwareVersion)
                    ? null
                    : Version.Parse(machineInformation.SoftwareVersion);
                systemInformation.AutosamplerEdition = machineInformation.Edition;
                systemInformation.AutosamplerEncryprion = machineInformation.Encryption;
                systemInformation.AutosamplerProtocolVersion = string.IsNullOrEmpty(machineInformation.ProtocolVersion)
                    ? null
                    : Version.Parse(machineInformation.ProtocolVersion);
                systemInformation.ToolHandlingBehaviorLeft = machineInformation.ToolHandlingLeft;
                systemInformation.ToolHandlingBehaviorRight = machineInformation.ToolHandlingRight;
                systemInformation.HeadFeaturesLeft = machineInformation.HeadFeaturesLeft;
                systemInformation.HeadFeaturesRight = machineInformation.HeadFeaturesRight;
                systemInformation.RobotType = machineInformation.RobotType;
                systemInformation.Region = machineInformation.Region;
                systemInformation.Language = machineInformation.Language;
                systemInformation.TimeZone = machineInformation.TimeZone;
            }
        }

        private static string GetProductVersion(Assembly assembly)
        {
            var attribute = (AssemblyInformationalVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyInformationalVersionAttribute));
            var version = attribute != null
                ? attribute.InformationalVersion
                : FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion;

            var metadataStart = version == null ? -1 : version.IndexOf('+');
            return metadataStart < 0 ? version : version.Substring(0, metadataStart);
        }
    }
}

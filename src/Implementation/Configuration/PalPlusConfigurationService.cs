/*
 * Keeps the driver's module model and configuration events in step with the machine, validates the
 * machine configuration and produces backups. Connecting the driver calls InitService, which hooks
 * the data-log mediator and the machine data service, and disconnecting calls ReleaseService,
 * which unhooks them. Each incoming change goes through the module manager first, and the updated
 * module is then announced as module, park-station, head-tool, valve or tray events. Validation
 * gathers incomplete composites, missing devices and system messages into one list, which is also
 * pushed to the information center. A backup is made by freeing the direct and scheduler locks,
 * entering maintenance mode, creating a user backup, leaving maintenance mode and then downloading
 * the newest user archive in chunks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;

using NLog;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.Base.Units;
using Telbezo.Palplus.Integration.Driver.Direct;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules.Specialized;
using Telbezo.Palplus.Integration.Driver.Scheduled;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Configuration
{
	/// <summary>
	/// Implements the configuration service of the driver
	/// </summary>
	internal class PalPlusConfigurationService : PalPlusConfigurationBaseService, IPalPlusConfigurationService
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();

		#region member variables

		/// <summary>
		/// Provides the machine object changes received from the data logs.
		/// </summary>
		private readonly IDataLogsToEventsMediator _dataLogsProcessorToEventsMediator;
		/// <summary>
		/// Provides execution services such as the plausibility checks.
		/// </summary>
		private readonly IMachineExecutionService machineExecutionService;
		/// <summary>
		/// Provides all services for handling behavior control on the robot.
		/// The service consists of methods for resource administration, global control flags, error recovery tools, 
		/// logging configuration and global system messages.
		/// </summary>
		private readonly IMachineControlService machineControlService;
		#endregion

		/// <summary>
		/// Initializes a new instance of the PalPlusConfigurationService class
		/// </summary>
		/// <param name="driver"></param>
		/// <param name="machineDataService"></param>
		internal PalPlusConfigurationService(PalPlusDriver driver, IMachineRemoteService machineRemoteService, IMachineDataService machineDataService, IMachineMaintenanceService machineMaintenanceService, IMachineExecutionService machineExecutionService, IMachineControlService machineControlService,IMachineStatusService machineStatusService, IDataLogsToEventsMediator dataLogsMediator)
			: base(driver, machineRemoteService, machineDataService, machineMaintenanceService)
		{
			// The data service, status service and mediator are rejected when null before any
			// field is assigned or any driver event is hooked, so a failed construction leaves no
			// handlers attached to the driver.
			if(machineDataService == null)
				throw new ArgumentNullException("machineDataService");
			if(machineStatusService == null)
				throw new ArgumentNullException("machineStatusService");
			if(dataLogsMediator == null)
				throw new ArgumentNullException("dataLogsMediator");
			this.machineExecutionService = machineExecutionService;
			this.machineControlService = machineControlService;
			_dataLogsProcessorToEventsMediator = dataLogsMediator;

			// Only these two driver events are hooked for the whole lifetime of the instance; the
			// mediator and data-service handlers exist only between a connect and the next
			// disconnect.
			driver.ConnectDriver += HandleConnectDriver;
			driver.DisconnectDriver += HandleDisconnectDriver;
		}

		/// <summary>
		/// occurs when the driver connects the driver
		/// </summary>
		/// <param name="sender">the driver</param>
		/// <param name="e">the event arguments</param>
		private void HandleConnectDriver(object sender, EventArgs e)
		{
            InitService();
        }

		/// <summary>
		/// occurs when the driver disconnects from the driver
		/// </summary>
		/// <param name="sender">the driver</param>
		/// <param name="e">the event arguments</param>
		private void HandleDisconnectDriver(object sender, EventArgs e)
		{
            ReleaseService();
        }

		/// <summary>
		/// Init all event handlers
		/// </summary>
		protected override void InitService()
		{
            // Base initialization runs before this class attaches its own handlers.
            base.InitService();

            _dataLogsProcessorToEventsMediator.MachineObjectChangedDataLogReceive += dataLoggerProcessor_MachineObjectChangedDataLogReceive;
            machineDataService.MachineObjectChanged += machineDataService_MachineObjectChanged;
        }

		/// <summary>
		/// Releases the registered event handlers
		/// </summary>
		protected override void ReleaseService()
		{
            // Removing a delegate that was never added has no effect in C#, so a disconnect
            // without an earlier connect does no harm here.
            base.ReleaseService();

            _dataLogsProcessorToEventsMediator.MachineObjectChangedDataLogReceive -= dataLoggerProcessor_MachineObjectChangedDataLogReceive;
            machineDataService.MachineObjectChanged -= machineDataService_MachineObjectChanged;
        }

		/// <summary>
		/// release resources
		/// </summary>
		public override void Dispose()
		{
			// Detaches the connect and disconnect handlers so the driver no longer calls
			// InitService or ReleaseService on this instance; the mediator and data-service
			// handlers are detached only by ReleaseService.
			if(Driver != null)
			{
				Driver.ConnectDriver -= HandleConnectDriver;
				Driver.DisconnectDriver -= HandleDisconnectDriver;
			}
			base.Dispose();
		}

        /// <summary>
        /// handles the machine object changed event
        /// </summary>
        /// <param name="sender">sender (not used)</param>
        /// <param name="e">the changed event args</param>
        private void machineDataService_MachineObjectChanged(object sender, MachineObjectEventArgs e)
        {
            var machineObject = e.ModifiedMachineObject;

            // When the tray configuration reports the change as not handled, the event is dropped
            // entirely; otherwise trayEvent may be null, may carry a tray, or may carry no tray.
            if (!TrayConfiguration.HandleMachineObjectChanged(e, out TraySystemChangeEventArgs trayEvent))
            {
                return;
            }

            Module changedModule;
            // A change that resolves to a tray uses that tray as the changed module and does not
            // go through the module manager.
            if (trayEvent != null && trayEvent.Tray != null)
            {
                changedModule = (Module)trayEvent.Tray;
            }
            else
            {
                //call ModuleManager for udpate
                if (e.ChangedType == MachineObjectChangedType.Deleted)
                {
                    // For a delete, the module manager hands back the removed module through the
                    // out parameter; for any other change type it returns the updated module, and
                    // either result may be null, which suppresses the module event below.
                    moduleManager.DeleteModule(machineObject, out changedModule);

                }
                else
                {
                    changedModule = moduleManager.UpdateModule(machineObject);
                }
            }

            //fire modulemachineObject data updated event
            if (CanFireModuleDataUpdated && changedModule != null)
            {
                // Only the change type, module and id are set here; parameter name and old and new
                // values are filled only by the data-log path below.
                var args = new ModuleDataUpdateEventArgs(e.ChangedType) {Module = changedModule, ObjectId = changedModule.ObjectId };
                FireModuleDataUpdated(args);
            }
            // The tray event is raised after the module event and also when it carried no tray.
            if (trayEvent != null)
            {
                OnTraySystemChanged(trayEvent);
            }
        }

        /// <summary>
        /// handles MachineObjectChangedDataLogReceive
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataLoggerProcessor_MachineObjectChangedDataLogReceive(object sender, DataLogMachineObjectEventArgs e)
        {
            // Data logs that arrive before a module manager exists are logged and dropped.
            if (moduleManager == null)
            {
                logger.Debug("dataLoggerProcessor_MachineObjectChangedDataLogReceive is not Initialized! moduleManager is Null");
                return;
            }
            var machineObject = e.ModifiedMachineObject;
            var parameterName = e.ParameterName;

            //ParameterName may is not known for modules -> module has ...
            //lets take from Module  
            var module = moduleManager.GetCachedModule(e.ModifiedMachineObject.ObjectId);

            // The old value is read from the cached module before UpdateModule runs, because that
            // update overwrites the cached parameter; a module not yet cached gives a null old
            // value.
            object oldValue = (module == null) ? null : module[parameterName];

            logger.Debug("MachineObjectChangedDataLogReceive Update MachineObject:[{0}] {1} ", parameterName, machineObject);
            
            // The returned module is the one that every later event in this method refers to.
            Module persistedModule = moduleManager.UpdateModule(machineObject);

            // Only tool-handling data logs carry a child object and a ToolHandling kind; for other
            // data logs eArgs is null and the tool branches below are skipped.
            var eArgs = e as DataLogToolHandlingMachineObjectEventArgs;
            if (eArgs != null)
            {
                if (eArgs.Child != null)
                {
                    logger.Debug( "MachineObjectChangedDataLogReceive Update Child " + eArgs.Child);
                    // The child is deleted or updated according to the same change type as its
                    // parent.
                    if (e.ChangedType == MachineObjectChangedType.Deleted)
                    {
                        moduleManager.DeleteModule(eArgs.Child, out Module child);
                    }
                    else
                    {
                        moduleManager.UpdateModule(eArgs.Child);
                    }
                }
            }
            object value = e.Value;

            // A Quantity is wrapped in the driver's own Entities.Quantity so listeners receive the
            // driver entity type; every other value is passed on unchanged.
            if(value is Quantity)
            {
                value = new Entities.Quantity((Quantity) value);
            }
            switch (e.Topic)
            {
                // Position updates raise no topic-specific event and only reach the module data
                // update at the end.
                case SubscriptionTopics.CurrentPosition:
                    break;

                case SubscriptionTopics.Parameter:
                   
                    if (eArgs != null)
                    {
                        // A parked tool yields a park-station event whose ParkStation is the
                        // parent object's name, or null when there is no parent; the tool comes
                        // from the module's "Tool" parameter and the module itself is cast to the
                        // park slot. The break skips the valve checks but still reaches the module
                        // data update.
                        if (eArgs.ToolHandling == ToolHandlingTypes.ParkedAtParkStation)
                        {
                            logger.Debug("UpdateParkSlot " + persistedModule);
                                                        
                            if (CanFireToolOnParkStationChanged)
                            {
                                string parkStationName = null;
                                if (persistedModule.ParentObject != null)
                                {
                                    parkStationName = persistedModule.ParentObject.Name;
                                }
                                Modules.ITool tool = (Modules.ITool) persistedModule["Tool"];
                                var args = new ParkStationToolChangeEventArgs()
                                {
                                    ObjectId = persistedModule.ObjectId,
                                    ParkStation = parkStationName,
                                    Tool = tool,
                                    ParkSlot = (Modules.IParkSlot) persistedModule
                                };
                                FireToolOnParkStationChanged(args);
                            }
                            break;
                        }

                        //SATA specific tools can be controller and mounted tool.
                        //mounted tool is supported by servo tool which acts as controller as well.         

                        if (eArgs.ToolHandling == ToolHandlingTypes.AttachedToController)
                        {
                            logger.Debug("Tool controller changed");
                            Module toolOrController = persistedModule;
                            // The tool or controller is registered with the module manager before
                            // the arm is looked up from it.
                            moduleManager.UpdateToolOrController(toolOrController);

                            if (CanFireToolOnHeadChanged)
                            {
                                /// ToolOrController always relationship to arm!!                                
                                RobotArm arm = moduleManager.GetArmFromControllerOrMountedTool(toolOrController);

                                // Unlike the break statements, this return also skips the module
                                // data update at the end of the method.
                                if (arm == null)
                                {
                                    return; //can't fire because we do not know the related arm
                                }
                                // The head is identified by the arm's orientation, and the tool
                                // reported is the arm's current driver tool module, not
                                // necessarily the module that changed.
                                var args = new HeadToolChangeEventArgs
                                {
                                    ObjectId = toolOrController.ObjectId,
                                    Head = arm.Orientation,
                                    Tool = (Modules.ITool)arm.DriverToolModule
                                };
                                FireToolOnHeadChanged(args);
                            }
                            break;
                        }
                    }

                    // Valve events require both the capability and a matching parameter name,
                    // compared case-insensitively. The (int)value cast is an unboxing cast, so the
                    // value must be a boxed int.
                    if (persistedModule.DataObject.MachineObjectDescription.HasCapability("ITwoPositionNPortValve")
                        && parameterName.Equals("Status",StringComparison.InvariantCultureIgnoreCase))
                    {
                        OnSwitchValveStatusChanged(new SwitchValveStatusChangedEventArgs(persistedModule, (int)value));
                    }
                    else if (persistedModule.DataObject.MachineObjectDescription.HasCapability("ISelectorValve")
                             && parameterName.Equals("Port", StringComparison.InvariantCultureIgnoreCase))
                    {
                        OnSelectorValvePortChanged(new SelectorValvePortChangedEventArgs(persistedModule, (int) value));
                    }


                    break;

                default:
                    break;
            }

            // A module with no Definition gets no parameter update event, even when the change
            // came from a data log.
            if (CanFireModuleDataUpdated)
            {
                //as modules not have a parameter value we cannot send it!!!! We do not know which we should track

                if (persistedModule.Definition != null) //e.g. gripper is not!
                {
                    //fire parameter update event
                    var args = new ModuleDataUpdateEventArgs()
                    {
                        Module = persistedModule,
                        ParameterName = parameterName,
                        ObjectId = persistedModule.ObjectId,
                        OldValue = oldValue,
                        NewValue = value,
                    };
                    FireModuleDataUpdated(args);
                }
            }
        }

		/// <summary>
		/// Validates the configuratoion.
		/// </summary>
		/// <returns>List of validation errors.</returns>
		public override IEnumerable<IValidationMessage> ValidateConfiguration()
		{
			// Validates without running the plausibility checks.
			return ValidateConfiguration(false);
		}

		/// <summary>
		/// Validates the configuratoion.
		/// </summary>
		/// <returns>List of validation errors.</returns>
		public override IEnumerable<IValidationMessage> ValidateConfiguration(bool executePlausibilityChecks)
		{
			// In offline simulation an empty list is returned without contacting the machine and
			// without updating the information center.
			if (Driver.IsOfflineSimulation)
			{
				return new List<IValidationMessage>(0);
			}

			// When the machine is not connected, the call throws only if plausibility checks were
			// requested; otherwise it returns an empty list.
			if (!machineRemoteService.IsConnected)
			{
				if (executePlausibilityChecks)
				{
					throw new DriverException("The Driver is not connected.");
				}
				return new List<IValidationMessage>(0);
			}
			
			try
			{
				if (executePlausibilityChecks)
				{
					// Plausibility checks run before anything is collected, so a PalException they
					// raise is turned into an operation-failed error by the outer catch and no
					// list is produced.
					machineExecutionService.ExecutePlausibilityChecks();
				}   

				List<IValidationMessage> validationMessages = new List<IValidationMessage>();

				//Incomplete composites
				try
				{
					// Each incomplete composite becomes an Error-severity message. A failure here
					// is only logged, so the missing-device and system-message sections still run.
					var mors = machineMaintenanceService.GetIncompleteComposites();
					foreach (var mor in mors)
					{
						ValidationMessage m = new ValidationMessage("IncompleteComposite", "IncompleteComposite",
							string.Format(CultureInfo.InvariantCulture, TerminalResources.Task_IncompleteModule, mor.ObjectName),
							MessageSeverity.Error);
						validationMessages.Add(m);
					}
				}
				catch (Exception e)
				{
					logger.Error("Error ValidateConfiguration GetIncompleteComposites! " + e.Message);
				}
				
				try
				{
					// Missing devices are reported with Warning severity, and failures are handled
					// the same way as for incomplete composites.
					var mors = machineMaintenanceService.GetMissingDevices();
					foreach (var mor in mors)
					{
						ValidationMessage m = new ValidationMessage("MissingDevice", "MissingDevice",
							string.Format(CultureInfo.InvariantCulture, TerminalResources.Task_MissingModule, mor.ObjectName),
							MessageSeverity.Warning);
						validationMessages.Add(m);
					}
				}
				catch (Exception e)
				{
					logger.Error("Error ValidateConfiguration GetMissingDevices! " + e.Message);
				}

				//System Messages
				var systemMessages = machineControlService.GetSystemMessages();
				// System messages have no inner try, so a failure here goes to the outer catches.
				// Each message uses its localized text and its own severity, with null key and
				// title.
				foreach (ISystemMessage sysMsg in systemMessages)
				{
					ValidationMessage m = new ValidationMessage(null, null, sysMsg.GetLocalizedMessage(), sysMsg.MessageSeverity);
					validationMessages.Add(m);
				}

				// The information center receives the same list that is returned, so its pending
				// messages match the latest validation.
				Driver.CallInformationCenter(center => center.PendingMessagesModel.SetValidationResult(validationMessages));

				return validationMessages;
			}
			catch (PalException e)
			{
				// PAL failures become driver operation failures, communication and timeout errors
				// become communication errors, and any other exception passes through unchanged.
				throw RaiseDriverOperationFailed("Unable to validate configuration", e);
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
        /// Creates a backup of the current system.
        /// This method does not consider the scheduler and will fail if a schedule is running.
        /// </summary>
        public override byte[] CreateBackup(String comments)
        {
            
            // The connection is checked before the argument. An empty comment is rejected with the
            // same ArgumentNullException as a null one.
            CheckConnected();

            if (string.IsNullOrEmpty(comments))
            {
                throw new ArgumentNullException("comments");
            }
            // Either service may be null; a null service is skipped and is not unlocked.
            IPalPlusDirectService directService = this.Driver.Services.GetDirectExecutionService();
            IPalPlusSchedulerService schedulerService = this.Driver.Services.GetSchedulerService();
            //automatically release any locks
            if (directService != null && directService.IsLocked)
            {
                directService.Unlock();
            }
            if (schedulerService != null && schedulerService.IsLocked)
            {
                schedulerService.Unlock();
            }

            // The archive stays null if any step before the lookup throws.
            BackupArchiveData createdArchive = null;
            try
            {
                //ensure we have required resource lock and exclusives
                if (!StartMaintenanceMode())
                {
                    // This is thrown inside the try, so the finally block still runs
                    // EndMaintenanceMode even though maintenance mode was not started.
                    throw new PalInvalidResourceException("Cannot acquire maintenance Lock!");
                }
                // The backup is created in backup/restore mode; EndMaintenanceMode later switches
                // to activity execution mode.
                machineControlService.EnterBackupRestoreMode(this.Driver.ClientId);
                machineMaintenanceService.CreateUserBackup(this.Driver.ClientId, comments);

                // The newest user backup by Created time is taken to be the one just made. For
                // example, with user backups created at t1 < t2 and a backup of another type
                // created later than t2, the t2 archive is chosen.
                createdArchive = machineMaintenanceService.GetBackupArchives().OrderByDescending(a => a.Created).
                    Where(a => a.BackupType == BackupArchiveData.BackupTypes.UserBackup).FirstOrDefault();
            }
            finally
            {
                // The result of EndMaintenanceMode is ignored; a failure to release maintenance
                // mode is only logged inside that method.
                EndMaintenanceMode();
            }
            // When no user backup exists, null is returned instead of throwing.
            if (createdArchive == null)
            {
                return null;
            }
            // The archive is downloaded only after maintenance mode has ended.
            return GetBackupFromPAL(createdArchive);
        }

        /// <summary>
        /// Gets the backup from PAL.
        /// </summary>
        /// <param name="backupArchiveData">The backup archive data.</param>
        /// <returns>The Backup Archive Content</returns>
        byte[] GetBackupFromPAL(BackupArchiveData backupArchiveData)
        {
     
            logger.Debug("GetBackupFromPAL:Aquiring Backup from PAL: {0}", backupArchiveData);    
            // Chunks are fetched by index from 0 to chunks − 1 and appended in that order, so
            // three chunks give indices 0, 1 and 2 concatenated; a count of zero gives an empty
            // array.
            var chunks = machineMaintenanceService.GetNumberOfChunksForBackup(this.Driver.ClientId, backupArchiveData);
            var ms = new MemoryStream();

            for (var chunk = 0; chunk < chunks; chunk++)
            {
                logger.Trace("GetBackupFromPAL:Aquiring Backup Chunk {0} from PAL: {1}", chunk, backupArchiveData);
                var bytes = machineMaintenanceService.GetBackup(this.Driver.ClientId, backupArchiveData, chunk);
                ms.Write(bytes, 0, bytes.Length);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Takes the maintenance resource lock and, only if the lock is granted, switches to
        /// exclusive access (unless the reservation mode is individual access) and enters activity
        /// execution mode. The three caught PAL exception types yield false, and other exceptions
        /// propagate. A failure after the lock is granted also returns false while the lock is
        /// still held, and CreateBackup's finally block then calls EndMaintenanceMode to unlock it.
        /// </summary>
        private bool StartMaintenanceMode()
        {
            bool maintenanceModeStarted = false;
            try
            {
                maintenanceModeStarted = machineControlService.
                    LockResource(this.Driver.ClientId, RobotResources.Maintenance);
                if (maintenanceModeStarted)
                {
                    if (machineControlService.GetStateDescription().ReservationMode != AccessMode.IndividualAccess)
                    {
                        machineControlService.SetExclusiveAccess(this.Driver.ClientId);
                    }
                    machineControlService.EnterActivityExecutionMode(this.Driver.ClientId);
                }
            }
            catch (PalAccessDeniedException pae)
            {
                logger.Error(CultureInfo.InvariantCulture, "StartMaintenanceMode:Access denied: " + pae.Message);
                maintenanceModeStarted = false;
            }
            catch (PalOperationFailedException pofe)
            {
                logger.Error(CultureInfo.InvariantCulture, "StartMaintenanceMode:Operation failed: " + pofe.Message);
                maintenanceModeStarted = false;
            }
            catch (PalInvalidOperationException pioe)
            {
                logger.Error(CultureInfo.InvariantCulture, "StartMaintenanceMode:Invalid operation: " + pioe.Message);
                maintenanceModeStarted = false;
            }
            return maintenanceModeStarted;
        }

        /// <summary>
        /// Reverses StartMaintenanceMode: it enters activity execution mode, restores shared access
        /// unless the reservation mode is individual access, and then releases the maintenance
        /// lock. It returns true only when the unlock reports success and none of the caught
        /// exceptions occurred.
        /// </summary>
        private bool EndMaintenanceMode()
        {
            bool lockReleased = false;
            try
            {
                try
                {
                    machineControlService.EnterActivityExecutionMode(this.Driver.ClientId);
                    if (machineControlService.GetStateDescription().ReservationMode != AccessMode.IndividualAccess)
                    {
                        machineControlService.SetSharedAccess(this.Driver.ClientId);
                    }
                }
                finally
                {
                    // The finally block ensures the unlock is attempted even when the mode switch
                    // throws. If that throw is one of the caught types, the catch below resets
                    // lockReleased to false even when this unlock succeeded.
                    lockReleased = machineControlService.UnlockResource(this.Driver.ClientId, RobotResources.Maintenance);
                }
            }
            catch (PalAccessDeniedException pae)
            {
                logger.Error(CultureInfo.InvariantCulture,"EndMaintenanceMode:Access denied: " + pae.Message);
                lockReleased = false;
            }
            catch (PalOperationFailedException pofe)
            {
                logger.Error(CultureInfo.InvariantCulture,"EndMaintenanceMode:Operation failed: " + pofe.Message);
                lockReleased = false;
            }
            catch (PalInvalidOperationException pioe)
            {
                logger.Error(CultureInfo.InvariantCulture, "EndMaintenanceMode:Invalid operation: " + pioe.Message);
                lockReleased = false;
            }
            return lockReleased;
        }
    }
}

using System;
using System.ServiceModel;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver.Direct;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.Integration.Driver.Implementation.Configuration;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Direct
{
    /// <summary>
    /// The driver's direct service: runs activities directly on the connected robot.
    /// </summary>
    internal class PalPlusDriverDirectService : ServiceBase, IPalPlusDirectService
    {
        private readonly IMachineControlService machineControlService;

        /// <summary>
        /// Initializes a new instance of the <see cref="PalPlusDriverDirectService" /> class.
        /// </summary>
        /// <param name="definitionsManager">The definitions of the configuration service.</param>
        internal PalPlusDriverDirectService(PalPlusDriver driver,
                                            DefinitionsManager definitionsManager,
                                            IMachineRemoteService machineRemoteService,
                                            IMachineDataService machineDataService,
                                            IMachineExecutionService machineExecutionService,
                                            IMachineControlService machineControlService)
            : base(driver, machineRemoteService)
        {
            this.machineControlService = machineControlService;
            driver.DisconnectDriver += (sender, e) => IsLocked = false;
        }

        /// <summary>
        /// Gets whether this driver holds the direct execution lock; a disconnect releases it, as the robot does.
        /// </summary>
        public bool IsLocked { get; private set; }

        /// <summary>
        /// Locks the robot's direct execution resource for the driver's client.
        /// </summary>
        /// <exception cref="DriverException">The driver is not connected.</exception>
        /// <exception cref="DriverResourceNotAvaiableException">Another client holds the resource.</exception>
        public void Lock()
        {
            CheckConnected();
            try
            {
                if (!machineControlService.LockResource(Driver.ClientId, RobotResources.DirectControl))
                {
                    throw new DriverResourceNotAvaiableException("The direct execution is locked by another client.");
                }
                IsLocked = true;
            }
            catch (PalException e)
            {
                throw RaiseDriverException("Unable to lock the direct execution", e);
            }
            catch (CommunicationException e)
            {
                throw RaiseDriverCommunicationError(e);
            }
        }

        /// <summary>
        /// Releases the direct execution resource.
        /// </summary>
        /// <exception cref="DriverException">The driver is not connected.</exception>
        public void Unlock()
        {
            CheckConnected();
            try
            {
                machineControlService.UnlockResource(Driver.ClientId, RobotResources.DirectControl);
                IsLocked = false;
            }
            catch (PalException e)
            {
                throw RaiseDriverException("Unable to unlock the direct execution", e);
            }
            catch (CommunicationException e)
            {
                throw RaiseDriverCommunicationError(e);
            }
        }
    }
}

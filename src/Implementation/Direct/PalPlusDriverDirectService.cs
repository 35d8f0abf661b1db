using System;
using Telbezo.Palplus.Integration.Driver.Direct;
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
        private readonly DefinitionsManager definitionsManager;
        private readonly IMachineDataService machineDataService;
        private readonly IMachineExecutionService machineExecutionService;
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
            this.definitionsManager = definitionsManager;
            this.machineDataService = machineDataService;
            this.machineExecutionService = machineExecutionService;
            this.machineControlService = machineControlService;
        }

        /// <summary>
        /// Gets whether this driver holds the direct execution lock. False until
        /// <see cref="Lock" /> is delivered.
        /// </summary>
        public bool IsLocked { get; private set; }

        /// <summary>
        /// Locks the robot's direct execution resource for the driver's client. Not delivered yet.
        /// </summary>
        public void Lock()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Releases the direct execution resource. Not delivered yet.
        /// </summary>
        public void Unlock()
        {
            throw new NotImplementedException();
        }
    }
}

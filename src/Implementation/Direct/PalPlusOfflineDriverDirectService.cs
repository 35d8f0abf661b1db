using Telbezo.Palplus.Integration.Driver.Direct;
using Telbezo.Palplus.Integration.Driver.Implementation.Configuration;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Direct
{
    /// <summary>
    /// The driver's offline direct service: works on the offline machine, whose configuration is
    /// independent of the connected robot.
    /// </summary>
    internal class PalPlusOfflineDriverDirectService : ServiceBase, IPalPlusOfflineDirectService
    {
        private readonly DefinitionsManager definitionsManager;
        private readonly IMachineDataService machineDataService;
        private readonly IMachineExecutionService machineExecutionService;
        private readonly IMachineControlService machineControlService;

        /// <summary>
        /// Initializes a new instance of the <see cref="PalPlusOfflineDriverDirectService" /> class.
        /// </summary>
        /// <param name="definitionsManager">The definitions of the offline configuration service.</param>
        internal PalPlusOfflineDriverDirectService(PalPlusDriver driver,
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
    }
}

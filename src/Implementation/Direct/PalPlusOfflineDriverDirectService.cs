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
        }
    }
}

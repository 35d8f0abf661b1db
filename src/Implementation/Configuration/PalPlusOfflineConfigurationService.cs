using System.Collections.Generic;

using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Configuration
{
    /// <summary>
    /// A configuration service on its own offline machine, independent from the connected robot.
    /// </summary>
    internal class PalPlusOfflineConfigurationService : PalPlusConfigurationBaseService, IPalPlusOfflineConfigurationService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PalPlusOfflineConfigurationService"/> class.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <param name="machineRemoteService">The remote service of the offline machine.</param>
        /// <param name="machineDataService">The data service of the offline machine.</param>
        /// <param name="machineMaintenanceService">The maintenance service of the offline machine.</param>
        /// <param name="offlineMachineService">The offline service of the offline machine.</param>
        internal PalPlusOfflineConfigurationService(PalPlusDriver driver, IMachineRemoteService machineRemoteService, IMachineDataService machineDataService, IMachineMaintenanceService machineMaintenanceService, IMachineOfflineService offlineMachineService)
            : base(driver, machineRemoteService, machineDataService, machineMaintenanceService)
        {
        }

        /// <summary>
        /// An offline configuration has nothing to validate on a robot: gives no messages.
        /// </summary>
        public override IEnumerable<IValidationMessage> ValidateConfiguration()
        {
            return new List<IValidationMessage>(0);
        }

        /// <summary>
        /// An offline configuration has nothing to validate on a robot: gives no messages.
        /// </summary>
        /// <param name="executePlausibilityChecks">Not used.</param>
        public override IEnumerable<IValidationMessage> ValidateConfiguration(bool executePlausibilityChecks)
        {
            return new List<IValidationMessage>(0);
        }

        /// <summary>
        /// Not possible for an offline configuration: throws a <see cref="DriverException"/>.
        /// </summary>
        /// <param name="comments">Not used.</param>
        public override byte[] CreateBackup(string comments)
        {
            throw new DriverException("A backup cannot be created from an offline configuration.");
        }
    }
}

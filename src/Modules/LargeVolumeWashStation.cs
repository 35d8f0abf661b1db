using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Modules
{
    /// <summary>
    /// A large volume wash station (description LargeVolumeWashDescription).
    /// </summary>
    public class LargeVolumeWashStation : Module, IWashStation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LargeVolumeWashStation"/> class.
        /// </summary>
        /// <param name="dataObject">The machine object of the module.</param>
        /// <param name="manager">The manager that caches the module.</param>
        internal LargeVolumeWashStation(IMachineObjectData dataObject, ModuleManager manager)
            : base(dataObject, manager)
        {
        }
    }
}

using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Modules
{
    /// <summary>
    /// A large volume solvent station (description LargeVolumeSolventDescription).
    /// </summary>
    public class LargeVolumeSolventStation : Module, IWashStation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LargeVolumeSolventStation"/> class.
        /// </summary>
        /// <param name="dataObject">The machine object of the module.</param>
        /// <param name="manager">The manager that caches the module.</param>
        internal LargeVolumeSolventStation(IMachineObjectData dataObject, ModuleManager manager)
            : base(dataObject, manager)
        {
        }
    }
}

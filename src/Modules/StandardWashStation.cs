using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Modules
{
    /// <summary>
    /// A standard wash station (description StandardWashDescription).
    /// </summary>
    public class StandardWashStation : Module, IWashStation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StandardWashStation"/> class.
        /// </summary>
        /// <param name="dataObject">The machine object of the module.</param>
        /// <param name="manager">The manager that caches the module.</param>
        internal StandardWashStation(IMachineObjectData dataObject, ModuleManager manager)
            : base(dataObject, manager)
        {
        }
    }
}

using Telbezo.Palplus.Integration.Driver.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules
{
    /// <summary>
    /// A tray module (capability ITray).
    /// </summary>
    public class TrayModule : Module, ITray
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrayModule"/> class.
        /// </summary>
        /// <param name="dataObject">The machine object of the module.</param>
        /// <param name="manager">The manager that caches the module.</param>
        internal TrayModule(IMachineObjectData dataObject, ModuleManager manager)
            : base(dataObject, manager)
        {
        }
    }
}

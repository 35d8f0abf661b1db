using Telbezo.Palplus.Integration.Driver.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules
{
    /// <summary>
    /// A park slot module (capability IParkSlot).
    /// </summary>
    public class ParkSlotModule : Module, IParkSlot
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParkSlotModule"/> class.
        /// </summary>
        /// <param name="dataObject">The machine object of the module.</param>
        /// <param name="manager">The manager that caches the module.</param>
        internal ParkSlotModule(IMachineObjectData dataObject, ModuleManager manager)
            : base(dataObject, manager)
        {
        }
    }
}

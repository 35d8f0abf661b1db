using Telbezo.Palplus.Integration.Driver.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules
{
    /// <summary>
    /// A tool module (capability ITool).
    /// </summary>
    public class ToolModule : Module, ITool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolModule"/> class.
        /// </summary>
        /// <param name="dataObject">The machine object of the module.</param>
        /// <param name="manager">The manager that caches the module.</param>
        internal ToolModule(IMachineObjectData dataObject, ModuleManager manager)
            : base(dataObject, manager)
        {
        }
    }
}

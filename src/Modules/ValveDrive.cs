using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Modules
{
    /// <summary>
    /// A valve drive module (description ValveDriveDescription).
    /// </summary>
    public class ValveDrive : Module
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValveDrive"/> class.
        /// </summary>
        /// <param name="dataObject">The machine object of the module.</param>
        /// <param name="manager">The manager that caches the module.</param>
        internal ValveDrive(IMachineObjectData dataObject, ModuleManager manager)
            : base(dataObject, manager)
        {
        }

        /// <summary>
        /// Gets the module type name (description name) of valve drives.
        /// </summary>
        public static string TypeName => "ValveDriveDescription";
    }
}

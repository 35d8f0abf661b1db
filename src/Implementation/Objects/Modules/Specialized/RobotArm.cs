using System;
using System.Collections.Generic;

using Telbezo.Palplus.Integration.Driver.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules.Specialized
{
    /// <summary>
    /// A robot arm (capability IRobotArm); its "Orientation" parameter tells the head it stands for.
    /// </summary>
    public class RobotArm : Module
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RobotArm"/> class.
        /// </summary>
        /// <param name="dataObject">The machine object of the arm.</param>
        /// <param name="manager">The manager that caches the module.</param>
        internal RobotArm(IMachineObjectData dataObject, ModuleManager manager)
            : base(dataObject, manager)
        {
        }

        /// <summary>
        /// Gets the side of the arm from its "Orientation" parameter; Unknown if it has none or
        /// another value.
        /// </summary>
        public PalPlusResourceType Orientation
        {
            get
            {
                PalPlusResourceType orientation;
                var text = Convert.ToString(this["Orientation"]);
                if (!string.IsNullOrEmpty(text) && Enum.TryParse(text, true, out orientation))
                {
                    return orientation;
                }

                return PalPlusResourceType.Unknown;
            }
        }

        /// <summary>
        /// Gets the tool mounted on the arm: the nearest tool module below the arm, not looking
        /// into park slots; null if there is none.
        /// </summary>
        public Module DriverToolModule
        {
            get
            {
                var pending = new Queue<IModule>(Children);
                while (pending.Count > 0)
                {
                    var module = pending.Dequeue();
                    if (module is ITool)
                    {
                        return (Module)module;
                    }

                    if (module is IParkSlot)
                    {
                        continue;
                    }

                    foreach (var child in ((Module)module).Children)
                    {
                        pending.Enqueue(child);
                    }
                }

                return null;
            }
        }
    }
}

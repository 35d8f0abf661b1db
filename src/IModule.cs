using System;

using Telbezo.Palplus.Integration.Driver.Implementation.Configuration;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A module of the robot's configuration.
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the id of the module's machine object.
        /// </summary>
        Guid ObjectId { get; }

        /// <summary>
        /// Gets the parent module, or null for a top-level module.
        /// </summary>
        IModule ParentObject { get; }

        /// <summary>
        /// Gets the type name of the module (its description name).
        /// </summary>
        string ModuleTypeName { get; }

        /// <summary>
        /// Gets the definition of the module, or null if it has none.
        /// </summary>
        ModuleDefinition Definition { get; }

        /// <summary>
        /// Gets the current parameter values of the module.
        /// </summary>
        ParameterCollection Parameters { get; }
    }
}

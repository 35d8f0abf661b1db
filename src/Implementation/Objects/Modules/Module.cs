using System;
using System.Collections.Generic;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Integration.Driver.Implementation.Configuration;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules
{
    /// <summary>
    /// A module of the robot's configuration, built from a machine object and kept by the
    /// <see cref="ModuleManager"/>.
    /// </summary>
    public class Module : IModule
    {
        private readonly ModuleManager manager;

        private readonly List<IModule> children = new List<IModule>();

        private readonly ParameterCollection parameters = new ParameterCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/> class.
        /// </summary>
        /// <param name="dataObject">The machine object of the module.</param>
        /// <param name="manager">The manager that caches the module.</param>
        internal Module(IMachineObjectData dataObject, ModuleManager manager)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            this.manager = manager;
            ObjectId = dataObject.ObjectId;
            Update(dataObject);
        }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        public string Name
        {
            get { return DataObject.Name; }
        }

        /// <summary>
        /// Gets the id of the module's machine object.
        /// </summary>
        public Guid ObjectId { get; private set; }

        /// <summary>
        /// Gets the parent module, or null for a top-level module.
        /// </summary>
        public IModule ParentObject { get; internal set; }

        /// <summary>
        /// Gets the child modules (a snapshot).
        /// </summary>
        public IEnumerable<IModule> Children
        {
            get { return children.ToArray(); }
        }

        /// <summary>
        /// Gets the type name of the module: its description name.
        /// </summary>
        public string ModuleTypeName
        {
            get { return DataObject.DescriptionName; }
        }

        /// <summary>
        /// Gets the definition of the module, or null if its machine object has no description.
        /// </summary>
        public ModuleDefinition Definition { get; private set; }

        /// <summary>
        /// Gets the current parameter values of the module.
        /// </summary>
        public ParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// Gets the machine object the module was last updated from.
        /// </summary>
        public IMachineObjectData DataObject { get; private set; }

        /// <summary>
        /// Gets the value of a parameter, or null if the module has no such parameter. A reference
        /// to another machine object gives the cached module of that object (null if not cached).
        /// </summary>
        /// <param name="parameterName">The parameter name (case-insensitive).</param>
        public object this[string parameterName]
        {
            get
            {
                object value;
                if (parameterName == null || !parameters.TryGetValue(parameterName, out value))
                {
                    return null;
                }

                var reference = value as MachineObjectReference;
                if (reference != null)
                {
                    return manager.GetCachedModule(reference.ObjectId);
                }

                return value;
            }
        }

        /// <summary>
        /// Gets the children as the manager links them.
        /// </summary>
        internal List<IModule> ChildList
        {
            get { return children; }
        }

        /// <summary>
        /// Takes the data, definition and parameter values of the given machine object.
        /// </summary>
        /// <param name="dataObject">The current machine object of the module.</param>
        internal void Update(IMachineObjectData dataObject)
        {
            DataObject = dataObject;

            var description = dataObject.MachineObjectDescription;
            Definition = description == null ? null : manager.DefinitionsManager.GetOrAddDefinition(description);

            parameters.Clear();
            parameters.SetPalPlusValues(dataObject.Parameters);
        }

        /// <summary>
        /// Returns the name of the module.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}

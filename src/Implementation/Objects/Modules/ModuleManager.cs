using System;
using System.Collections.Generic;
using System.Linq;

using NLog;

using Telbezo.Palplus.Integration.Driver.Implementation.Configuration;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules.Specialized;
using Telbezo.Palplus.Integration.Driver.Modules;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules
{
    /// <summary>
    /// Builds the modules of a configuration from its machine objects, keeps them by object id
    /// and links parents and children.
    /// </summary>
    internal class ModuleManager
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly object sync = new object();

        private readonly Dictionary<Guid, Module> modules = new Dictionary<Guid, Module>();

        private readonly List<Module> orderedModules = new List<Module>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleManager"/> class.
        /// </summary>
        /// <param name="definitionsManager">Holds the definitions of the modules.</param>
        internal ModuleManager(DefinitionsManager definitionsManager)
        {
            if (definitionsManager == null)
            {
                throw new ArgumentNullException("definitionsManager");
            }

            DefinitionsManager = definitionsManager;
        }

        /// <summary>
        /// Gets the manager of the module definitions.
        /// </summary>
        internal DefinitionsManager DefinitionsManager { get; private set; }

        /// <summary>
        /// Gets a snapshot of the cached modules in configuration order.
        /// </summary>
        internal IList<Module> Modules
        {
            get
            {
                lock (sync)
                {
                    return orderedModules.ToList();
                }
            }
        }

        /// <summary>
        /// Adds or refreshes a module for each machine object; parents must come before their children.
        /// </summary>
        /// <param name="machineObjects">The machine objects of the configuration.</param>
        internal void Load(IEnumerable<IMachineObjectData> machineObjects)
        {
            foreach (var machineObject in machineObjects)
            {
                UpdateModule(machineObject);
            }
        }

        /// <summary>
        /// Gets the cached module with the given id.
        /// </summary>
        /// <param name="objectId">The id of the machine object.</param>
        /// <returns>The module, or null if it is not cached.</returns>
        internal Module GetCachedModule(Guid objectId)
        {
            lock (sync)
            {
                Module module;
                modules.TryGetValue(objectId, out module);
                return module;
            }
        }

        /// <summary>
        /// Creates the module of a machine object or refreshes the cached one, and links it to
        /// its parent.
        /// </summary>
        /// <param name="machineObject">The current machine object.</param>
        /// <returns>The cached module.</returns>
        internal Module UpdateModule(IMachineObjectData machineObject)
        {
            lock (sync)
            {
                Module module;
                if (modules.TryGetValue(machineObject.ObjectId, out module))
                {
                    module.Update(machineObject);
                }
                else
                {
                    module = CreateModule(machineObject, this);
                    modules.Add(module.ObjectId, module);
                    orderedModules.Add(module);
                    logger.Trace("Module {0} ({1}) added as {2}", module.Name, module.ObjectId, module.GetType().Name);
                }

                LinkParent(module);
                return module;
            }
        }

        /// <summary>
        /// Removes the module of a machine object, and the modules below it, from the cache.
        /// </summary>
        /// <param name="machineObject">The deleted machine object.</param>
        /// <param name="deletedModule">The removed module, or null if it was not cached.</param>
        /// <returns>true if the module was cached.</returns>
        internal bool DeleteModule(IMachineObjectData machineObject, out Module deletedModule)
        {
            lock (sync)
            {
                if (!modules.TryGetValue(machineObject.ObjectId, out deletedModule))
                {
                    return false;
                }

                var parent = deletedModule.ParentObject as Module;
                if (parent != null)
                {
                    parent.ChildList.Remove(deletedModule);
                }

                deletedModule.ParentObject = null;
                Remove(deletedModule);
                return true;
            }
        }

        /// <summary>
        /// Refreshes the children of a tool or tool controller from the parent ids of the cached
        /// modules, e.g. after a tool was attached to or detached from the controller.
        /// </summary>
        /// <param name="toolOrController">The tool or controller module.</param>
        internal void UpdateToolOrController(Module toolOrController)
        {
            lock (sync)
            {
                foreach (var child in toolOrController.ChildList.OfType<Module>().ToList())
                {
                    LinkParent(child);
                }

                foreach (var module in orderedModules)
                {
                    if (module.DataObject.ParentId == toolOrController.ObjectId)
                    {
                        LinkParent(module);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the robot arm above a tool controller or mounted tool.
        /// </summary>
        /// <param name="toolOrController">The tool or controller module.</param>
        /// <returns>The arm, or null if the module is not below an arm.</returns>
        internal RobotArm GetArmFromControllerOrMountedTool(Module toolOrController)
        {
            IModule module = toolOrController;
            while (module != null)
            {
                var arm = module as RobotArm;
                if (arm != null)
                {
                    return arm;
                }

                module = module.ParentObject;
            }

            return null;
        }

        private static Module CreateModule(IMachineObjectData machineObject, ModuleManager manager)
        {
            switch (machineObject.DescriptionName)
            {
                case "StandardWashDescription":
                    return new StandardWashStation(machineObject, manager);
                case "LargeVolumeWashDescription":
                    return new LargeVolumeWashStation(machineObject, manager);
                case "LargeVolumeSolventDescription":
                    return new LargeVolumeSolventStation(machineObject, manager);
            }

            if (ValveDrive.TypeName.Equals(machineObject.DescriptionName))
            {
                return new ValveDrive(machineObject, manager);
            }

            var description = machineObject.MachineObjectDescription;
            if (description != null)
            {
                if (description.HasCapability("IRobotArm"))
                {
                    return new RobotArm(machineObject, manager);
                }

                if (description.HasCapability("ITool"))
                {
                    return new ToolModule(machineObject, manager);
                }

                if (description.HasCapability("IParkSlot"))
                {
                    return new ParkSlotModule(machineObject, manager);
                }

                if (description.HasCapability("ITray"))
                {
                    return new TrayModule(machineObject, manager);
                }
            }

            return new Module(machineObject, manager);
        }

        private void LinkParent(Module module)
        {
            Module parent = null;
            var parentId = module.DataObject.ParentId;
            if (parentId != Guid.Empty)
            {
                modules.TryGetValue(parentId, out parent);
            }

            if (module.ParentObject == parent)
            {
                return;
            }

            var formerParent = module.ParentObject as Module;
            if (formerParent != null)
            {
                formerParent.ChildList.Remove(module);
            }

            module.ParentObject = parent;
            if (parent != null)
            {
                parent.ChildList.Add(module);
            }
        }

        private void Remove(Module module)
        {
            modules.Remove(module.ObjectId);
            orderedModules.Remove(module);
            foreach (var child in module.ChildList.OfType<Module>().ToList())
            {
                Remove(child);
            }
        }
    }
}

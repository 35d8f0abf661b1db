using System.Collections.Generic;

using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Configuration
{
    /// <summary>
    /// Holds the module definitions of a configuration by description name; they are added as
    /// the modules are built.
    /// </summary>
    internal class DefinitionsManager
    {
        private readonly object sync = new object();

        private readonly Dictionary<string, ModuleDefinition> definitions = new Dictionary<string, ModuleDefinition>();

        /// <summary>
        /// Gets the definition of a description, adding it when its name is not known yet.
        /// </summary>
        /// <param name="description">The description of a machine object.</param>
        internal ModuleDefinition GetOrAddDefinition(IMachineObjectDescriptionData description)
        {
            lock (sync)
            {
                ModuleDefinition definition;
                if (!definitions.TryGetValue(description.DescriptionName, out definition))
                {
                    definition = new ModuleDefinition(description);
                    definitions.Add(description.DescriptionName, definition);
                }

                return definition;
            }
        }
    }
}

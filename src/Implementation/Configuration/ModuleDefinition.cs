using System;

using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Configuration
{
    /// <summary>
    /// The definition of a kind of module, taken from the description of its machine objects.
    /// </summary>
    public class ModuleDefinition
    {
        private readonly IMachineObjectDescriptionData description;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleDefinition"/> class.
        /// </summary>
        /// <param name="description">The description the definition is taken from.</param>
        internal ModuleDefinition(IMachineObjectDescriptionData description)
        {
            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            this.description = description;
        }

        /// <summary>
        /// Gets the name of the definition: the description name, e.g. "AgitatorDescription".
        /// </summary>
        public string Name
        {
            get { return description.DescriptionName; }
        }

        /// <summary>
        /// Tells whether modules of this definition have the given capability, e.g. "IStack".
        /// </summary>
        /// <param name="capability">The capability name.</param>
        public bool HasCapability(string capability)
        {
            return description.HasCapability(capability);
        }
    }
}

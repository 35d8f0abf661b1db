// Stand-in for the robot maker's platform: the description (type) of a machine object.
using System.Collections.Generic;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// The description (type) of a machine object: name, capabilities and parameters.
    /// </summary>
    public interface IMachineObjectDescriptionData
    {
        /// <summary>The description name, e.g. "StandardWashDescription".</summary>
        string DescriptionName { get; }

        /// <summary>The object's parameters.</summary>
        IEnumerable<ParameterDescription> ParameterDescriptions { get; }

        /// <summary>
        /// Tells whether the object has the capability, e.g. "IWashStation".
        /// </summary>
        bool HasCapability(string capability);
    }
}

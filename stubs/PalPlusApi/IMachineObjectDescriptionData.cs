// Stand-in for the robot maker's platform: the description (type) of a machine object.
using System.Collections.Generic;

namespace Telbezo.Palplus.PalPlusApi
{
    public interface IMachineObjectDescriptionData
    {
        string DescriptionName { get; }

        IEnumerable<ParameterDescription> ParameterDescriptions { get; }

        bool HasCapability(string capability);
    }
}

// Stand-in for the robot: the description data of a machine object of the in-memory robot.
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal sealed class MachineObjectDescription : IMachineObjectDescriptionData
    {
        private readonly string[] capabilities;

        internal MachineObjectDescription(string descriptionName, IEnumerable<string> capabilities, IEnumerable<string> parameterNames)
        {
            DescriptionName = descriptionName;
            this.capabilities = capabilities.ToArray();
            ParameterDescriptions = parameterNames.Select(n => new ParameterDescription(n)).ToList();
        }

        public string DescriptionName { get; }

        public IEnumerable<ParameterDescription> ParameterDescriptions { get; }

        public bool HasCapability(string capability)
        {
            return capabilities.Contains(capability);
        }
    }
}

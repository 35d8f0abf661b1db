// Stand-in for the robot maker's platform: the builder of samples.
using System.Collections.Generic;

namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// Builds samples.
    /// </summary>
    public interface ISampleBuilder
    {
        /// <summary>
        /// Builds a sample with the parameter values (the sample list parameters) by name.
        /// </summary>
        ISample Build(IDictionary<string, object> parameters);
    }
}

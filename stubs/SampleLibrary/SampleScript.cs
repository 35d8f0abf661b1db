// Stand-in for the robot maker's platform: the method script of a sample.
using System.Collections.Generic;

namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// The method script of a sample: method name and sample list parameters.
    /// </summary>
    public class SampleScript
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal SampleScript(string methodName, IEnumerable<SampleListParameter> sampleListParameters)
        {
            MethodName = methodName;
            SampleListParameters = sampleListParameters;
        }

        /// <summary>The name of the method.</summary>
        public string MethodName { get; }

        /// <summary>The parameters from the sample list.</summary>
        public IEnumerable<SampleListParameter> SampleListParameters { get; }
    }
}

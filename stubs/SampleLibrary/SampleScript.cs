// Stand-in for the robot maker's platform: the method script of a sample.
using System.Collections.Generic;

namespace Telbezo.Palplus.SampleLibrary
{
    public class SampleScript
    {
        internal SampleScript(string methodName, IEnumerable<SampleListParameter> sampleListParameters)
        {
            MethodName = methodName;
            SampleListParameters = sampleListParameters;
        }

        public string MethodName { get; }

        public IEnumerable<SampleListParameter> SampleListParameters { get; }
    }
}

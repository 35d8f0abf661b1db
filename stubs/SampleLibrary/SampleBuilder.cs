// Stand-in for the robot maker's platform: the builder of samples of one method.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Telbezo.Palplus.Base.Units;

namespace Telbezo.Palplus.SampleLibrary
{
    internal class SampleBuilder : ISampleBuilder
    {
        private readonly string methodName;
        private int count;

        internal SampleBuilder(string methodName)
        {
            this.methodName = methodName;
        }

        public ISample Build(IDictionary<string, object> parameters)
        {
            var listParameters = parameters.Select(p => p.Value is Quantity quantity
                ? new SampleListParameter(p.Key, quantity.Value, quantity.Unit)
                : new SampleListParameter(p.Key, p.Value, null)).ToList();
            return new Sample(new SampleScript(methodName, listParameters), methodName + " " + Interlocked.Increment(ref count));
        }
    }
}

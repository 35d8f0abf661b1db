// Stand-in for the robot maker's platform: the builder of samples.
using System.Collections.Generic;

namespace Telbezo.Palplus.SampleLibrary
{
    public interface ISampleBuilder
    {
        ISample Build(IDictionary<string, object> parameters);
    }
}

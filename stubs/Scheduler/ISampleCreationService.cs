// Stand-in for the robot maker's platform: the creation part of the scheduler.
using Telbezo.Palplus.SampleLibrary;

namespace Telbezo.Palplus.Scheduler
{
    public interface ISampleCreationService
    {
        ISampleBuilder CreateSampleBuilder(string methodName);
    }
}

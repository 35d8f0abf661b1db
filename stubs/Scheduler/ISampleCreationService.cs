// Stand-in for the robot maker's platform: the creation part of the scheduler.
using Telbezo.Palplus.SampleLibrary;

namespace Telbezo.Palplus.Scheduler
{
    /// <summary>
    /// Creates samples.
    /// </summary>
    public interface ISampleCreationService
    {
        /// <summary>
        /// Creates a builder for samples of the method.
        /// </summary>
        ISampleBuilder CreateSampleBuilder(string methodName);
    }
}

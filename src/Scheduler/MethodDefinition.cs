using Telbezo.Palplus.SampleLibrary;
using Telbezo.Palplus.Scheduler;

namespace Telbezo.Palplus.Integration.Driver.Scheduler
{
    /// <summary>
    /// A method the robot can run, from which jobs are built.
    /// </summary>
    public class MethodDefinition
    {
        private readonly string name;
        private readonly ISampleCreationService creationService;

        /// <summary>
        /// Initializes a new instance for the method of the robot's scheduler.
        /// </summary>
        internal MethodDefinition(string name, ISampleCreationService creationService)
        {
            this.name = name;
            this.creationService = creationService;
        }

        /// <summary>
        /// Creates a builder for samples of this method.
        /// </summary>
        public ISampleBuilder CreateBuilder()
        {
            return creationService.CreateSampleBuilder(name);
        }
    }
}

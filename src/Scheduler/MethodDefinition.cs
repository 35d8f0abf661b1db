using System;
using Telbezo.Palplus.SampleLibrary;

namespace Telbezo.Palplus.Integration.Driver.Scheduler
{
    /// <summary>
    /// A method the robot can run, from which jobs are built.
    /// </summary>
    public class MethodDefinition
    {
        /// <summary>
        /// Creates a builder for samples of this method. Not delivered yet.
        /// </summary>
        public ISampleBuilder CreateBuilder()
        {
            throw new NotImplementedException();
        }
    }
}

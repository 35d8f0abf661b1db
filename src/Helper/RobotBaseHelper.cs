using System.Collections;
using System.Collections.Generic;

namespace Telbezo.Palplus.Integration.Driver.Helper
{
    /// <summary>
    /// Base of the helpers that enumerate one kind of module of a robot.
    /// </summary>
    /// <typeparam name="T">The kind of module.</typeparam>
    public abstract class RobotBaseHelper<T> : IEnumerable<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RobotBaseHelper{T}"/> class.
        /// </summary>
        /// <param name="robot">The robot the helper belongs to.</param>
        protected RobotBaseHelper(RobotHelper robot)
        {
            Robot = robot;
        }

        /// <summary>
        /// Gets the robot the helper belongs to.
        /// </summary>
        protected RobotHelper Robot { get; private set; }

        /// <summary>
        /// Gets the configuration service of the robot's driver.
        /// </summary>
        protected IPalPlusConfigurationService ConfigurationService
        {
            get { return Robot.Configuration; }
        }

        /// <summary>
        /// Gets an enumerator over the modules.
        /// </summary>
        public abstract IEnumerator<T> GetEnumerator();

        /// <summary>
        /// Gets an enumerator over the modules.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

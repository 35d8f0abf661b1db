namespace Telbezo.Palplus.Integration.Driver.Direct
{
    /// <summary>
    /// Runs activities directly on the robot.
    /// </summary>
    public interface IPalPlusDirectService
    {
        /// <summary>
        /// Gets whether this driver holds the robot's direct execution lock.
        /// </summary>
        bool IsLocked { get; }

        /// <summary>
        /// Locks the robot's direct execution for this driver.
        /// </summary>
        void Lock();

        /// <summary>
        /// Releases the lock taken by <see cref="Lock" />.
        /// </summary>
        void Unlock();
    }
}

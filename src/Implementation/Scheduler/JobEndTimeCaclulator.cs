using System;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Scheduler
{
    /// <summary>
    /// Remaining time until an end time given in the robot's clock.
    /// </summary>
    internal class JobEndTimeCaclulator
    {
        private readonly TimeSpan palOffset;
        private readonly DateTime sequenceEnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobEndTimeCaclulator" /> class.
        /// </summary>
        /// <param name="palOffset">How far the local clock is ahead of the robot's clock.</param>
        /// <param name="sequenceEnd">The end time in the robot's clock; DateTime.MaxValue = none.</param>
        internal JobEndTimeCaclulator(TimeSpan palOffset, DateTime sequenceEnd)
        {
            this.palOffset = palOffset;
            this.sequenceEnd = sequenceEnd;
        }

        /// <summary>
        /// The time from now (in the robot's clock: DateTime.Now - palOffset) to the end, computed
        /// on every read; never negative, and zero when there is no end (DateTime.MaxValue).
        /// </summary>
        internal TimeSpan RemainingTime
        {
            get
            {
                if (sequenceEnd == DateTime.MaxValue)
                {
                    return TimeSpan.Zero;
                }
                var remaining = sequenceEnd - (DateTime.Now - palOffset);
                return remaining < TimeSpan.Zero ? TimeSpan.Zero : remaining;
            }
        }
    }
}

// Stand-in for the robot maker's platform: the topics of data logging.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Topics of data logging; a subscription may combine them.
    /// </summary>
    [Flags]
    public enum SubscriptionTopics
    {
        /// <summary>Signal changes.</summary>
        SignalsOnly = 1,
        /// <summary>Position updates.</summary>
        CurrentPosition = 2,
        /// <summary>Parameter changes.</summary>
        Parameter = 4
    }
}

// Stand-in for the robot maker's platform: the topics of data logging.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    [Flags]
    public enum SubscriptionTopics
    {
        SignalsOnly = 1,
        CurrentPosition = 2,
        Parameter = 4
    }
}

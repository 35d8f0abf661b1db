namespace Telbezo.Palplus.Integration.Driver.Scheduled
{
    /// <summary>
    /// Timing of a single job within a <see cref="BatchTimingStatus" />.
    /// </summary>
    public class JobTimingStatus
    {
    }
}

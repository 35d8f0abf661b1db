namespace Telbezo.Palplus.Integration.Driver.Scheduled
{
    /// <summary>
    /// The processing state of a job.
    /// </summary>
    public enum PalPlusSampleState
    {
        Unknown,
        Created,
        Queued,
        Running,
        Done,
        Refused,
        Aborted
    }
}

namespace Telbezo.Palplus.Integration.Driver.Scheduled
{
    /// <summary>
    /// The result of a completed job.
    /// </summary>
    public enum PalPlusSampleResult
    {
        Unknown,
        Success,
        Failed,
        FakeInjected
    }
}

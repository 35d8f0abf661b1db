namespace Telbezo.Palplus.Integration.Driver.Scheduled
{
    /// <summary>
    /// A batch of jobs.
    /// </summary>
    public interface IJobInfoBatch
    {
        /// <summary>
        /// Gets the id of the batch.
        /// </summary>
        string BatchId { get; }
    }
}

// Stand-in for the robot maker's platform: a sample built by a sample builder.
namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// A sample: its method script and display name.
    /// </summary>
    internal class Sample : ISample
    {
        internal Sample(SampleScript script, string displayName)
        {
            Script = script;
            DisplayName = displayName;
        }

        /// <inheritdoc/>
        public SampleScript Script { get; }

        /// <inheritdoc/>
        public string DisplayName { get; }
    }
}

// Stand-in for the robot maker's platform: a sample built by a sample builder.
namespace Telbezo.Palplus.SampleLibrary
{
    internal class Sample : ISample
    {
        internal Sample(SampleScript script, string displayName)
        {
            Script = script;
            DisplayName = displayName;
        }

        public SampleScript Script { get; }

        public string DisplayName { get; }
    }
}

// Stand-in for the robot maker's platform: the builder of samples.
namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// Builds samples.
    /// </summary>
    public interface ISampleBuilder
    {
    }
}

// Stand-in for the robot maker's platform: which part of the parameters is synchronized.
namespace Telbezo.Palplus.Base.ParameterFramework
{
    public enum ParameterFragment
    {
        Full
    }
}

// Stand-in for the robot maker's platform: which part of the parameters is synchronized.
namespace Telbezo.Palplus.Base.ParameterFramework
{
    /// <summary>
    /// Which part of the object parameters is synchronized.
    /// </summary>
    public enum ParameterFragment
    {
        /// <summary>All parameters.</summary>
        Full
    }
}

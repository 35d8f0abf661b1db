// Stand-in for the robot maker's platform: the answer to an availability check.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// The answer of a robot to an availability check of a role.
    /// </summary>
    public enum ClientCheckResult
    {
        /// <summary>No client uses the role.</summary>
        Available,
        /// <summary>A client with the same role is connected.</summary>
        InUseSameRole
    }
}

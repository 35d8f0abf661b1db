// Stand-in for the robot maker's platform: the answer to an availability check.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    public enum ClientCheckResult
    {
        Available,
        InUseSameRole
    }
}

// Stand-in for the robot maker's platform: which fields of a machine object to read.
namespace Telbezo.Palplus.PalPlusApi
{
    public enum ModelFields
    {
        Empty,
        Status,
        All
    }
}

// Stand-in for the robot maker's platform: what happened to a tool.
namespace Telbezo.Palplus.PalPlusApi
{
    public enum ToolHandlingTypes
    {
        ParkedAtParkStation,
        AttachedToController
    }
}

// Stand-in for the robot maker's platform: what happened to a tool.
namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// What happened to a tool.
    /// </summary>
    public enum ToolHandlingTypes
    {
        /// <summary>The tool was parked at a park station.</summary>
        ParkedAtParkStation,
        /// <summary>The tool was attached to a tool controller (arm).</summary>
        AttachedToController
    }
}

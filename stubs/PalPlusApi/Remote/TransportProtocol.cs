// Stand-in for the robot maker's platform: the transport to a robot.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    public enum TransportProtocol
    {
        NetTcp
    }
}

// Stand-in for the robot maker's platform: the task factory of the platform.
using System.Threading.Tasks;

namespace Telbezo.Palplus.PalPlusApi.Task
{
    public static class Task
    {
        public static TaskFactory Factory => System.Threading.Tasks.Task.Factory;
    }
}

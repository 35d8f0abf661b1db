// Stand-in for the robot maker's platform: the task factory of the platform.
using System.Threading.Tasks;

namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// Starts tasks.
    /// </summary>
    public static class Task
    {
        /// <summary>
        /// The default task factory.
        /// </summary>
        public static TaskFactory Factory => System.Threading.Tasks.Task.Factory;
    }
}

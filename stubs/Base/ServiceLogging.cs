// Stand-in for the robot maker's platform: logging of component information.
using System.Reflection;
using NLog;

namespace Telbezo.Palplus.Base
{
    /// <summary>
    /// Logs which component and version runs.
    /// </summary>
    public static class ServiceLogging
    {
        /// <summary>
        /// Logs the component name with the assembly's version and location.
        /// </summary>
        public static void LogComponentInformation(Logger logger, string componentName, Assembly assembly)
        {
            AssemblyName name = assembly.GetName();
            logger.Info("{0} {1} ({2})", componentName, name.Version, assembly.Location);
        }
    }
}

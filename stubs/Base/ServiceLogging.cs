// Stand-in for the robot maker's platform: logging of component information.
using System.Reflection;
using NLog;

namespace Telbezo.Palplus.Base
{
    public static class ServiceLogging
    {
        public static void LogComponentInformation(Logger logger, string componentName, Assembly assembly)
        {
            AssemblyName name = assembly.GetName();
            logger.Info("{0} {1} ({2})", componentName, name.Version, assembly.Location);
        }
    }
}

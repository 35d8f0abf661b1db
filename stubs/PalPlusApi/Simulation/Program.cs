// Stand-in for the robot: the program of the stand-in robot server.
using System;
using System.Threading;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// The stand-in robot server: serves one configuration file with a <see cref="RobotServer"/>.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The TCP port the robot is served on.
        /// </summary>
        internal const int DefaultPort = 64000;

        /// <summary>
        /// Serves the configuration file given as first argument until the process ends.
        /// </summary>
        private static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: RobotStandIn.exe <configuration.xml>");
                Environment.ExitCode = 1;
                return;
            }
            using (var server = new RobotServer(args[0], DefaultPort))
            {
                Console.WriteLine(server.Machine.SystemInformation.Name);
                Console.WriteLine("listening on port " + DefaultPort);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

// Stand-in for the robot: the program of the stand-in robot server.
using System;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// The stand-in robot server: loads one configuration file into a <see cref="Machine"/>.
    /// Serving it over TCP comes with a later issue.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The TCP port the robot is served on.
        /// </summary>
        internal const int DefaultPort = 64000;

        /// <summary>
        /// The machine the server serves.
        /// </summary>
        internal static Machine Machine { get; private set; }

        /// <summary>
        /// Loads the configuration file given as first argument.
        /// </summary>
        private static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: RobotStandIn.exe <configuration.xml>");
                Environment.ExitCode = 1;
                return;
            }
            var machine = new Machine();
            using (var stream = File.OpenRead(args[0]))
            {
                machine.ReadConfiguration(stream);
            }
            Machine = machine;
            Console.WriteLine(machine.SystemInformation.Name);
            Console.WriteLine("listening on port " + DefaultPort + " (not yet served)");
        }
    }
}

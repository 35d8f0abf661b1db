// Stand-in for the robot: the program of the stand-in robot server.
using System;
using System.Threading;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal static class Program
    {
        internal const int DefaultPort = 64000;

        private static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: RobotStandIn.exe <configuration.xml> [<host resources folder>]");
                Environment.ExitCode = 1;
                return;
            }
            using (var server = new RobotServer(args[0], DefaultPort))
            using (args.Length > 1 ? new HostResourceServer(args[1], "+") : null)
            {
                Console.WriteLine(server.Machine.SystemInformation.Name);
                Console.WriteLine("listening on port " + DefaultPort);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

/*
 * Prints a summary of a simulation driver built from one exported configuration file: the robot's
 * name and versions, then the name of each wash station. Any argument count other than one prints
 * usage and returns 1; otherwise it returns 0, and leaving the using block disposes the driver,
 * its services and the connection.
 */
using System;
using Telbezo.Palplus.Integration.Driver;
using Telbezo.Palplus.Integration.Driver.Helper;

namespace Telbezo.Palplus.Integration.Driver.Example
{
    /// <summary>
    /// Creates a simulation driver from an exported configuration and prints what it holds.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: PalPlusDriverExample.exe <configuration file>");
                return 1;
            }

            using (var driver = DirectFactory.CreateSimpleSimulationDriver(args[0], TimeSpan.FromMilliseconds(10)))
            {
                var information = driver.Services.GetConfigurationService().SystemInformation;
                Console.WriteLine("System:           " + information.SystemName);
                Console.WriteLine("Product version:  " + information.AutosamplerProductVersion);
                Console.WriteLine("Software version: " + information.AutosamplerSoftwareVersion);
                Console.WriteLine("Driver version:   " + information.DriverProductVersion);

                // The explicit cast throws InvalidCastException if GetRobot returns an object that
                // is not a RobotHelper.
                var washStations = new WashstationHelper((RobotHelper)driver.GetRobot());
                Console.WriteLine("Wash stations:");
                foreach (var washStation in washStations)
                {
                    Console.WriteLine("  " + washStation.Name);
                }
            }
            return 0;
        }
    }
}

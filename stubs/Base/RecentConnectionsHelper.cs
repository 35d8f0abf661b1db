// Stand-in for the robot maker's platform: the list of recently connected robots.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Telbezo.Palplus.Base
{
    public static class RecentConnectionsHelper
    {
        public static string FileLocation
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                    "Telbezo", "PalPlus", "RecentConnections.txt");
            }
        }

        public static IEnumerable<string> GetRecentlyConnectedHosts()
        {
            if (!File.Exists(FileLocation))
            {
                return new string[0];
            }
            return File.ReadAllLines(FileLocation).Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
        }

        public static void AddHost(string host)
        {
            var hosts = new[] { host }.Concat(GetRecentlyConnectedHosts().Where(h => h != host)).ToList();
            Directory.CreateDirectory(Path.GetDirectoryName(FileLocation));
            File.WriteAllLines(FileLocation, hosts);
        }
    }
}

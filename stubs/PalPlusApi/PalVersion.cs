// Stand-in for the robot maker's platform: a product version.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    public class PalVersion : IComparable<PalVersion>
    {
        public PalVersion(Version version)
        {
            Version = version ?? throw new ArgumentNullException("version");
        }

        public Version Version { get; }

        public static PalVersion Parse(string version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            version = version.Trim();
            int end = 0;
            while (end < version.Length && (char.IsDigit(version[end]) || version[end] == '.'))
            {
                end++;
            }
            return new PalVersion(Version.Parse(version.Substring(0, end).TrimEnd('.')));
        }

        public int CompareTo(PalVersion other)
        {
            return other == null ? 1 : Version.CompareTo(other.Version);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PalVersion;
            return other != null && Version.Equals(other.Version);
        }

        public override int GetHashCode()
        {
            return Version.GetHashCode();
        }

        public override string ToString()
        {
            return Version.ToString();
        }
    }
}

// Stand-in for the robot maker's platform: a product version.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// A product version, compared and ordered by its <see cref="System.Version"/>.
    /// </summary>
    public class PalVersion : IComparable<PalVersion>
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public PalVersion(Version version)
        {
            Version = version ?? throw new ArgumentNullException("version");
        }

        /// <summary>The version.</summary>
        public Version Version { get; }

        /// <summary>
        /// Parses a version such as "2.5.1"; text after the numbers (e.g. "+abc") is ignored.
        /// </summary>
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

        /// <inheritdoc/>
        public int CompareTo(PalVersion other)
        {
            return other == null ? 1 : Version.CompareTo(other.Version);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            var other = obj as PalVersion;
            return other != null && Version.Equals(other.Version);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return Version.GetHashCode();
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Version.ToString();
        }
    }
}

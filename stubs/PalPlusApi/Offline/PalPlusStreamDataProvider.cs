// Stand-in for the robot maker's platform: a configuration source over a stream.
using System;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
    /// <summary>
    /// Gives a robot configuration from a stream.
    /// </summary>
    public class PalPlusStreamDataProvider : IPalPlusDataProvider
    {
        private readonly bool ownsStream;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="stream">The configuration content.</param>
        /// <param name="ownsStream">Whether <see cref="Dispose"/> closes the stream.</param>
        public PalPlusStreamDataProvider(Stream stream, bool ownsStream)
        {
            ConfigurationStream = stream ?? throw new ArgumentNullException("stream");
            this.ownsStream = ownsStream;
        }

        /// <inheritdoc/>
        public Stream ConfigurationStream { get; }

        /// <summary>
        /// Closes the stream if the provider owns it.
        /// </summary>
        public void Dispose()
        {
            if (ownsStream)
            {
                ConfigurationStream.Dispose();
            }
        }
    }
}

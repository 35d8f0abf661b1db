// Stand-in for the robot maker's platform: a configuration source over a stream.
using System;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
    public class PalPlusStreamDataProvider : IPalPlusDataProvider
    {
        private readonly bool ownsStream;

        public PalPlusStreamDataProvider(Stream stream, bool ownsStream)
        {
            ConfigurationStream = stream ?? throw new ArgumentNullException("stream");
            this.ownsStream = ownsStream;
        }

        public Stream ConfigurationStream { get; }

        public void Dispose()
        {
            if (ownsStream)
            {
                ConfigurationStream.Dispose();
            }
        }
    }
}

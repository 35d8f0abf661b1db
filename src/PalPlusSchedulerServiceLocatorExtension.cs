/*
 * Resolves the scheduler service from a service locator and turns a string into a readable stream.
 */
using System.IO;
using Telbezo.Palplus.Integration.Driver.Scheduled;
using PalPlusInternal = Telbezo.Palplus.Integration.Driver.Implementation;

namespace Telbezo.Palplus.Integration.Driver
{
    public static class PalPlusSchedulerServiceLocatorExtension
    {
        public static IPalPlusSchedulerService GetSchedulerService (this IServiceLocator locator)
        {
            return locator.GetService<IPalPlusSchedulerService> ();
        }

        public static Stream ToTextStream (this string text)
        {
            // Flush moves the text into the stream and rewinding lets readers start at the
            // beginning; disposing the writer would close the stream.
            var stream = new MemoryStream ();
            var writer = new StreamWriter (stream);
            writer.Write (text);
            writer.Flush ();
            stream.Position = 0;

            return stream;
        }
    }
}

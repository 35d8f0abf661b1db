// Stand-in for the robot: the web server through which the robot hands files (host resources) to its hosts.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Serves the files of one folder at http://&lt;host&gt;/HostDnLoad/&lt;file name&gt; (port 80), as a robot
    /// with firmware 2.4 or later serves its host resources.
    /// </summary>
    public class HostResourceServer : IDisposable
    {
        private readonly string folder;
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// Starts serving the folder on the host name ("+" for every address of this machine).
        /// </summary>
        public HostResourceServer(string folder, string host)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://" + host + ":80/HostDnLoad/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "HostResourceServer" }.Start();
        }

        /// <summary>
        /// Stops serving.
        /// </summary>
        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var context = listener.GetContext();
                    var file = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
                    if (File.Exists(file))
                    {
                        var content = File.ReadAllBytes(file);
                        context.Response.ContentLength64 = content.Length;
                        context.Response.OutputStream.Write(content, 0, content.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
            }
            catch (HttpListenerException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}

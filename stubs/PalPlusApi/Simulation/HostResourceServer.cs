// Stand-in for the robot: the web server through which the robot hands files (host resources) to its hosts.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    public class HostResourceServer : IDisposable
    {
        private readonly string folder;
        private readonly HttpListener listener = new HttpListener();

        public HostResourceServer(string folder, string host)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://" + host + ":80/HostDnLoad/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "HostResourceServer" }.Start();
        }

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

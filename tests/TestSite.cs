using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace spam_finder.Tests
{
    /// <summary>
    /// A small website on this machine, answering as 127.0.0.1 and as localhost, so that a
    /// redirect from one to the other leaves the host.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly int Port;
        public string Root => $"http://127.0.0.1:{Port}/";

        public TestSite()
        {
            // Binding port 0 lets the system pick a free port. The probe is stopped at once so the
            // listener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            // Both names are served, so a redirect to the localhost form reaches /landing on this
            // same site.
            listener.Prefixes.Add($"http://localhost:{Port}/");
            listener.Start();
            // Requests are served in the background, and the constructor returns once the listener
            // has started.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, the wait throws and serving stops.
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                HttpListenerResponse response = context.Response;
                string body;
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/":
                        // Besides /about and contact, the links point to another host, to an image
                        // and to a mail address.
                        body = "<html><body><a href=\"/about\">About</a> <a href=\"contact#top\">Contact</a>"
                            + $" <a href=\"http://localhost:{Port}/elsewhere\">Other host</a> <a href=\"/logo.png\">Logo</a>"
                            + " <a href=\"mailto:me@example.com\">Mail</a></body></html>";
                        break;
                    case "/moved-offsite":
                        // Sends a redirect status and Location header with an empty body.
                        response.Redirect($"http://localhost:{Port}/landing");
                        body = "";
                        break;
                    case "/moved-onsite":
                        response.Redirect($"http://127.0.0.1:{Port}/landing");
                        body = "";
                        break;
                    case "/landing":
                        body = "<html><body>Landed</body></html>";
                        break;
                    case "/user-agent":
                        // Echoes the User-Agent header so a test can see who the page was
                        // requested as.
                        body = context.Request.UserAgent;
                        break;
                    default:
                        // Unknown paths answer 404 but still carry a link.
                        response.StatusCode = 404;
                        body = "<html><body><a href=\"/about\">About</a></body></html>";
                        break;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                response.ContentType = "text/html; charset=utf-8";
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}

// Stand-in for the developers' log server (the fixed address in ComSkyLib's Utility.LogUploader): an HTTP server on
// 127.0.0.1 that answers the uploader's sign-in request (HEAD /) and receives its multipart upload
// (POST /logmanager/uploads/upload_form/), keeping the names and sizes of the files it got. The uploader is pointed at
// it by the environment variable SKYLIB_LOG_SERVER (its address, e.g. http://127.0.0.1:PORT/).
namespace LogServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;

    /// <summary>The log server: receives uploads and tells which files it got.</summary>
    public sealed class Server : IDisposable
    {
        /// <summary>The environment variable the uploader reads the server's address from.</summary>
        public const string AddressVariable = "SKYLIB_LOG_SERVER";

        private readonly HttpListener listener = new HttpListener();
        private readonly List<string> received = new List<string>();

        /// <summary>Starts listening on 127.0.0.1, on the port given or else a free one.</summary>
        public Server(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            this.Address = "http://127.0.0.1:" + port + "/";
            this.listener.Prefixes.Add(this.Address);
            this.listener.Start();
            Task.Run(this.Serve);
        }

        /// <summary>Raised for each file received, with its line ("NAME (N bytes)").</summary>
        public event Action<string> FileReceived = line => { };

        /// <summary>Gets the server's address, as the uploader's setting takes it.</summary>
        public string Address { get; }

        /// <summary>Gets the files received so far, as "NAME (N bytes)", oldest first.</summary>
        public IList<string> Received
        {
            get { lock (this.received) { return this.received.ToList(); } }
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private async Task Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                if (context.Request.HttpMethod == "POST")
                {
                    var body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    this.ReadUpload(context.Request.ContentType, body.ToArray());
                }

                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }

        private void ReadUpload(string contentType, byte[] body)
        {
            var boundary = Regex.Match(contentType ?? string.Empty, "boundary=(.+)$").Groups[1].Value.Trim();
            if (boundary.Length == 0)
            {
                return;
            }

            // Latin-1 keeps one character per byte, so sizes are the file's bytes.
            var text = Encoding.Latin1.GetString(body);
            foreach (var part in text.Split("--" + boundary))
            {
                int headersEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                var name = headersEnd < 0 ? null : Regex.Match(part.Substring(0, headersEnd), "filename=\"([^\"]*)\"");
                if (name != null && name.Success)
                {
                    var content = part.Substring(headersEnd + 4);
                    var line = name.Groups[1].Value + " (" + (content.EndsWith("\r\n") ? content.Length - 2 : content.Length) + " bytes)";
                    lock (this.received)
                    {
                        this.received.Add(line);
                    }

                    this.FileReceived(line);
                }
            }
        }
    }
}

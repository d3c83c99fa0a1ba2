// Stand-in for the sign-in server (not here): a local HTTP server on 127.0.0.1 that keeps each sign-in request and refuses it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CloudServer
{
    /// <summary>
    /// Answers every request under <see cref="LoginUrl"/> with 401 and a JSON error; it issues no
    /// token. The requests (method, path, form body) are kept for the caller to read.
    /// </summary>
    public sealed class SignInServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly List<CloudRequest> _received = new List<CloudRequest>();

        public SignInServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "SignInServer" }.Start();
        }

        public string BaseUrl { get; }
        public string LoginUrl => BaseUrl + "api/auth/login";

        public IList<CloudRequest> Received { get { lock (_lock) return _received.ToList(); } }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                lock (_lock)
                    _received.Add(new CloudRequest { Method = context.Request.HttpMethod, Path = context.Request.Url.AbsolutePath, Query = context.Request.Url.Query, Headers = (WebHeaderCollection)context.Request.Headers, Body = body });
                var bytes = Encoding.UTF8.GetBytes("{\"error\":\"refused\"}");
                context.Response.StatusCode = 401;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}

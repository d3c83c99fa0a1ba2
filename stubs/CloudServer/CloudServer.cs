// Stand-in for the cloud server (not here): a local HTTP server on 127.0.0.1 that keeps the sessions, sites, rooms and aliases it is sent and answers with them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    /// <summary>One request as the server received it.</summary>
    public sealed class CloudRequest
    {
        public string Method { get; internal set; }
        public string Path { get; internal set; }
        public string Query { get; internal set; }
        public WebHeaderCollection Headers { get; internal set; }
        public string Body { get; internal set; }
    }

    /// <summary>
    /// Serves, under <see cref="BaseUrl"/>:
    /// GET api/sites (the sites of a team), POST api/sites (a session: its new site and rooms get
    /// ids, each room snapshot gets a visit), GET api/aliases, POST api/aliases (new aliases get
    /// ids), PUT api/aliases/{id}. Every call needs an Authorization header, else 401. The team
    /// comes from the teamId query or the Team-Id header.
    /// </summary>
    public sealed class CloudServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;
        private readonly object _lock = new object();
        private readonly List<CloudRequest> _received = new List<CloudRequest>();
        private readonly List<JObject> _sites = new List<JObject>();
        private readonly List<JObject> _aliases = new List<JObject>();
        private long _nextId = 1;

        public CloudServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "CloudServer" };
            _thread.Start();
        }

        public string BaseUrl { get; }
        public string SiteDataUrl => BaseUrl + "api/sites";
        public string ApAliasUrl => BaseUrl + "api/aliases";

        public IList<CloudRequest> Received { get { lock (_lock) return _received.ToList(); } }
        public IList<JObject> Sites { get { lock (_lock) return _sites.Select(s => (JObject)s.DeepClone()).ToList(); } }
        public IList<JObject> Aliases { get { lock (_lock) return _aliases.Select(a => (JObject)a.DeepClone()).ToList(); } }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception ex) { Reply(context, 500, new JObject { ["error"] = ex.Message }); }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            string path = request.Url.AbsolutePath.TrimEnd('/');
            lock (_lock)
            {
                _received.Add(new CloudRequest { Method = request.HttpMethod, Path = path, Query = request.Url.Query, Headers = (WebHeaderCollection)request.Headers, Body = body });

                if (string.IsNullOrWhiteSpace(request.Headers["Authorization"]))
                {
                    Reply(context, 401, new JObject { ["error"] = "not signed in" });
                    return;
                }
                long team = Team(request);

                if (path == "/api/sites" && request.HttpMethod == "GET")
                {
                    var sites = _sites.Where(s => (long)s["team_id"] == team).ToList();
                    if (sites.Count == 0) { Reply(context, 204, null); return; }
                    Reply(context, 200, new JObject { ["data"] = new JObject { ["sites"] = new JArray(sites), ["max_id"] = sites.Count } });
                }
                else if (path == "/api/sites" && request.HttpMethod == "POST")
                    Reply(context, 201, new JObject { ["data"] = TakeSession(Json(body), team) });
                else if (path == "/api/aliases" && request.HttpMethod == "GET")
                    Reply(context, 200, new JObject { ["data"] = new JArray(_aliases.Where(a => (long)a["team_id"] == team)) });
                else if (path == "/api/aliases" && request.HttpMethod == "POST")
                {
                    var added = new JArray();
                    foreach (JObject alias in (Json(body) as JArray ?? new JArray(Json(body))))
                    {
                        alias["id"] = _nextId++;
                        alias["team_id"] = team;
                        _aliases.Add(alias);
                        added.Add(alias);
                    }
                    Reply(context, 201, new JObject { ["data"] = added });
                }
                else if (path.StartsWith("/api/aliases/") && request.HttpMethod == "PUT")
                {
                    long id = long.Parse(path.Substring("/api/aliases/".Length));
                    var alias = _aliases.FirstOrDefault(a => (long)a["id"] == id && (long)a["team_id"] == team);
                    if (alias == null) { Reply(context, 404, new JObject { ["error"] = "no such alias" }); return; }
                    alias.Merge(Json(body));
                    alias["id"] = id;
                    Reply(context, 200, new JObject { ["data"] = alias });
                }
                else
                    Reply(context, 404, new JObject { ["error"] = "no such endpoint" });
            }
        }

        /// <summary>
        /// Keeps a session: a site id below 0 makes a new site, rooms with ids below 0 get ids,
        /// each room snapshot becomes a room visit of this site visit.
        /// </summary>
        private JObject TakeSession(JToken session, long team)
        {
            long siteId = (long?)session["site_id"] ?? -1;
            var site = _sites.FirstOrDefault(s => (long)s["id"] == siteId && (long)s["team_id"] == team);
            if (site == null)
            {
                site = new JObject { ["id"] = _nextId++, ["name"] = session["site_name"], ["team_id"] = team, ["rooms"] = new JArray() };
                _sites.Add(site);
            }
            var rooms = (JArray)site["rooms"];
            var roomIds = new Dictionary<long, long>();
            foreach (var room in (session["new_rooms"] as JArray ?? new JArray()))
            {
                long id = _nextId++;
                roomIds[(long)room["room_id"]] = id;
                rooms.Add(new JObject { ["room_id"] = id, ["room_name"] = room["room_name"] });
            }
            var visits = new JArray();
            foreach (var snapshot in (session["room_snapshots"] as JArray ?? new JArray()))
            {
                long roomId = (long)snapshot["room_id"];
                visits.Add(new JObject { ["room_id"] = roomIds.TryGetValue(roomId, out long given) ? given : roomId, ["visit_id"] = _nextId++, ["timestamp"] = snapshot["timestamp"] });
            }
            return new JObject { ["site_id"] = site["id"], ["visit_id"] = _nextId++, ["room_visits"] = visits };
        }

        private static long Team(HttpListenerRequest request)
        {
            string team = request.QueryString["teamId"] ?? request.Headers["Team-Id"];
            return long.TryParse(team, out long id) ? id : 0;
        }

        private static JToken Json(string body)
        {
            var token = JToken.Parse(body);
            // A JSON text sent as a JSON string is read as the text it holds.
            return token.Type == JTokenType.String ? JToken.Parse((string)token) : token;
        }

        private static void Reply(HttpListenerContext context, int status, JObject json)
        {
            context.Response.StatusCode = status;
            if (json != null)
            {
                var bytes = Encoding.UTF8.GetBytes(json.ToString());
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}

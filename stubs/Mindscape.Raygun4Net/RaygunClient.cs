// Stand-in for Mindscape.Raygun4Net (not served by any registry here): a plain crash-report client that sends nothing anywhere.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mindscape.Raygun4Net
{
    /// <summary>
    /// Plain stand-in for the crash-report client: it keeps its key and user, and each Send
    /// reports nothing anywhere.
    /// </summary>
    public class RaygunClient
    {
        public RaygunClient(string apiKey)
        {
            ApiKey = apiKey;
        }

        public string ApiKey { get; }

        public string User { get; set; }

        public void SetUser(string user)
        {
            User = user;
        }

        public void Send(Exception exception)
        {
        }

        public void Send(Exception exception, IList<string> tags)
        {
        }

        public void Send(Exception exception, IList<string> tags, IDictionary userCustomData)
        {
        }
    }
}

/*
 * Sends exceptions to a Raygun client built from an API key, optionally with a user id, tags and
 * custom data. Log sets the client's User first. SendToRemoteLogger then picks one of three
 * virtual Send wrappers based on which optional arguments are null. A user id stays on the client
 * for later calls that pass none. If sending throws, the new exception is sent bare instead.
 */
using System;
using System.Collections.Generic;
using Mindscape.Raygun4Net;

namespace RalnoVan.ExceptionHandling
{
    public partial class RemoteExceptionLogger
    {
        public RemoteExceptionLogger(string apiKey)
        {
            _raygunClient = new RaygunClient(apiKey);
        }

        public virtual void Log(Exception e, string userId = null, IList<string> tags = null, Dictionary<string, string> customData = null)
        {
            // Null or whitespace ids leave any previously set User in place.
            if (!string.IsNullOrWhiteSpace(userId))
            {
                _raygunClient.User = userId;
            }

            try
            {
                SendToRemoteLogger(e, tags, customData);
            }
            catch (Exception re)
            {
                // Only the send failure is reported here, not the original exception, and a
                // failure in this send escapes Log.
                SendExceptionOnly(re);
            }
        }

        private void SendToRemoteLogger(Exception e, IList<string> tags = null, Dictionary<string, string> customData = null)
        {
            if (tags == null && customData == null)
            {
                SendExceptionOnly(e);
                return;
            }
            // Reaching here means tags or customData is set, so null customData implies non-null
            // tags; non-null customData goes below even with null tags.
            if (customData == null)
            {
                SendExceptionAndTags(e, tags);
                return;
            }
            SendExceptionTagsAndCustomData(e, tags, customData);
        }

        internal Mindscape.Raygun4Net.RaygunClient _raygunClient;

        protected virtual void SendExceptionOnly(Exception e) =>
            _raygunClient.Send(e);

        protected virtual void SendExceptionAndTags(Exception e, IList<string> tags) =>
            _raygunClient.Send(e, tags);

        protected virtual void SendExceptionTagsAndCustomData(Exception e, IList<string> tags, Dictionary<string, string> customData) =>
            _raygunClient.Send(e, tags, customData);
    }
}

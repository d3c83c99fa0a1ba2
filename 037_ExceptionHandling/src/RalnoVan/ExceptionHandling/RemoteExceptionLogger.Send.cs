using System;
using System.Collections.Generic;

namespace RalnoVan.ExceptionHandling
{
    public partial class RemoteExceptionLogger
    {
        /// <summary>
        /// Sends the exception with the user's notes about it (in the custom data, when given) and the tags.
        /// </summary>
        public virtual void Send(Exception e, string userNotes, IList<string> tags, Dictionary<string, string> customData)
        {
            if (!string.IsNullOrWhiteSpace(userNotes))
            {
                customData = customData == null ? new Dictionary<string, string>() : new Dictionary<string, string>(customData);
                customData[UserNotesKey] = userNotes;
            }
            Log(e, null, tags, customData);
        }

        internal const string UserNotesKey = "UserNotes";
    }
}

/*
 * Reports an exception to Raygun using an API key read from the application resources under
 * "_raygunKey", with an optional user id and tags. If the key is missing, not a string or blank,
 * nothing is sent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using Mindscape.Raygun4Net;
using RalnoVan.Inssider.Windows.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export(typeof(IRemoteExceptionLogger))]
    public class RaygunExceptionLogger : IRemoteExceptionLogger
    {
        public void Log(Exception e, string userId = null, IList<string> tags = null)
        {
            if (Application.Current.Resources["_raygunKey"] is string raygunKey)
            {
                if (string.IsNullOrWhiteSpace(raygunKey))
                {
                    return;
                }

                // A new client is built on each call, with the key looked up at that moment.
                RaygunClient raygunClient = new RaygunClient(raygunKey);

                if (!string.IsNullOrWhiteSpace(userId))
                {
                    raygunClient.SetUser(userId);
                }

                // Null tags use the Send overload that takes no tags.
                if (tags is null)
                {
                    raygunClient.Send(e);
                }
                else
                {
                    raygunClient.Send(e, tags);
                }

            }
        }
    }
}

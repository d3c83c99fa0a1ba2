/*
 * Contract for logging an exception with an optional user ID and tag list.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Windows.Services
{
    public interface IRemoteExceptionLogger
    {
        void Log(Exception e, string userId = null, IList<string> tags = null);
    }
}

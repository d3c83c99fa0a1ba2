using System.Collections.Generic;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// Data elements newly stored in one session.
    /// </summary>
    public class SessionData
    {
        public SessionData(ISessionInfo sessionInfo, IList<IDataElement> dataElements)
        {
            ItsSessionInfo = sessionInfo;
            ItsDataElements = dataElements;
        }

        public ISessionInfo ItsSessionInfo { get; }

        public IList<IDataElement> ItsDataElements { get; }
    }
}

using System.Collections.Generic;

namespace RalnoVan.Model
{
    /// <summary>
    /// The session tag 062's data store hands with the sweeps it logs, so listeners can tell a new session.
    /// </summary>
    public sealed partial class IncomingDataEventArgs<T>
    {
        public IncomingDataEventArgs(IEnumerable<T> data, int sessionTag)
            : this(data)
        {
            ItsSessionTag = sessionTag;
        }

        public int ItsSessionTag { get; private set; }
    }
}

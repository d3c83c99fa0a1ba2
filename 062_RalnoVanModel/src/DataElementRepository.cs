using System.Collections.Generic;
using System.Linq;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// The data elements shown now, for the exports that read them without being handed a window: the
    /// active session's elements that the data window playback moves (<see cref="DataWindowProvider"/>)
    /// holds.
    /// </summary>
    public sealed class DataElementRepository
    {
        private readonly IDataWindow _dataWindow;

        private DataElementRepository(IDataWindow dataWindow)
        {
            _dataWindow = dataWindow;
        }

        /// <summary>The repository over the window playback moves now.</summary>
        public static DataElementRepository Current => new DataElementRepository(DataWindowProvider.ItsDataWindow);

        /// <summary>
        /// A copy of the active session's elements the window holds, oldest first; empty while no
        /// window is set or it holds none.
        /// </summary>
        public List<IDataElement> Elements
        {
            get
            {
                DataWindowElementCollection collection = _dataWindow?.ItsActiveElementCollection;
                if (collection == null)
                {
                    return new List<IDataElement>();
                }

                return collection.Snapshot().OrderBy(element => element.MyTimestamp).ToList();
            }
        }
    }
}

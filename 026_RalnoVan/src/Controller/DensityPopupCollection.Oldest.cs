using Ninject;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Model;

namespace RalnoVan.Controller
{
        /// <summary>
        /// The collection as the oldest playback waterfall makes it, with no arguments: over the data
        /// store the program's kernel gives (as the player's commands take it), starting with an
        /// empty popup of that store.
        /// </summary>
        public partial class DensityPopupCollection
        {
                public DensityPopupCollection()
                        : this(DependencyInjection.Instance.ItsKernel.Get<DataStore>(), new DensityPopup(DependencyInjection.Instance.ItsKernel.Get<DataStore>()))
                {
                }
        }
}

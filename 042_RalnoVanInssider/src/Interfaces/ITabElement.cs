using System.ComponentModel;

namespace RalnoVan.Inssider.Interfaces
{
    public interface ITabElement : INotifyPropertyChanged
    {
        /// <summary>
        /// Non-observable object that gets used later by AddCopyOfTab() so required sub-tabs
        /// won't show up unless they should. 
        /// </summary>
        object ItsTag { get; set; }

        // title name for each tab
        string ItsTitle { get; set; }

        // When this is true, we are re-selecting a view
        bool ItsReselectFlag { get; set; }

        /// <summary>
        /// Implementations notify property changes; ItsReselectFlag should be true while Reselect
        /// is running, so handlers can tell re-selection apart.
        /// </summary>
        void Reselect();
        
        void Remove();
    }
}

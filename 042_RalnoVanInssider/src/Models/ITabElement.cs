/*
 * Contract for a tab with a tag, title and reselect flag that raises property-change
 * notifications.
 */
using System.ComponentModel;

namespace RalnoVan.Inssider.Models
{
    public interface ITabElement : INotifyPropertyChanged 
    {
        object ItsTag { get; set; }
        string ItsTitle { get; set; }
        bool ItsReselectFlag { get; set; }

        void Reselect();
        void Remove();
    }
}

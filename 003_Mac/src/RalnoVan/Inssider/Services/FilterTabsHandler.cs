using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The open filter tabs, one shared list: the filter tabs strip draws a tab per element and
    /// the UI composer shows the strip's container only while the list holds any.
    /// </summary>
    [Export]
    public class FilterTabsHandler
    {
        public ObservableCollection<ITabElement> ItsFilterTabs { get; } = new ObservableCollection<ITabElement>();
    }
}

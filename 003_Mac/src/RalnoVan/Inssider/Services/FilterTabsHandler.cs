using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The open filter tabs, one shared list: the filter tabs strip draws a tab per element and
    /// the UI composer shows the strip's container only while the list holds any. The filter
    /// selectors add and remove their tabs through IFilterTabHandler.
    /// </summary>
    [Export]
    [Export(typeof(IFilterTabHandler))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FilterTabsHandler : IFilterTabHandler
    {
        public ObservableCollection<ITabElement> ItsFilterTabs { get; } = new ObservableCollection<ITabElement>();

        public void AddTab(ITabElement tabElement)
        {
            ItsFilterTabs.Add(tabElement);
        }

        public void RemoveTab(ITabElement tabElement)
        {
            ItsFilterTabs.Remove(tabElement);
        }

        public void InsertTab(int index, ITabElement tabElement)
        {
            ItsFilterTabs.Insert(index, tabElement);
        }

        public bool ContainsTab(ITabElement tabElement)
        {
            return ItsFilterTabs.Contains(tabElement);
        }

        public ITabElement SearchTabByTag(object tag)
        {
            return ItsFilterTabs.FirstOrDefault(tab => Equals(tab.ItsTag, tag));
        }
    }
}

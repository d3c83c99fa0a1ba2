/*
 * Contract for holding tab elements: add, remove, insert at an index, test membership and look one
 * up by its tag.
 */
namespace RalnoVan.Inssider.Models
{
    public interface IFilterTabHandler
    {
        void AddTab(ITabElement tabElement);
        void RemoveTab(ITabElement tabElement);
        void InsertTab(int index, ITabElement tabElement);
        bool ContainsTab(ITabElement tabElement);
        ITabElement SearchTabByTag(object tag);
    }
}

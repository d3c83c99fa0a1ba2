/*
 * Contract for managing a set of tab elements: add, remove, insert at an index, test membership,
 * or find one by its tag object.
 */
namespace RalnoVan.Inssider.Interfaces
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

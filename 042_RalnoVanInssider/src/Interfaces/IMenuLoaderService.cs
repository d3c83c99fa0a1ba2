/*
 * Loads a menu via Load and reports its preferred top-level position.
 */
namespace RalnoVan.Inssider.Interfaces
{
    public interface IMenuLoaderService
    {
        int ItsTopLevelPreferredPosition { get; }
        void Load();
    }
}

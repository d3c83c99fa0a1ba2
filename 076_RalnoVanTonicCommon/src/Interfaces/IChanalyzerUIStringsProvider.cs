/*
 * Declares a contract that returns a user-interface string for a given key.
 */
namespace RalnoVan.Tonic.Common.Interfaces
{
    public interface IChanalyzerUIStringsProvider
    {
        string GetUIString(string stringKey);
    }
}

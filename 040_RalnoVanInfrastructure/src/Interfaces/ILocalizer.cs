/*
 * Maps a key to text, optionally from a named resource dictionary.
 */
namespace RalnoVan.Infrastructure.Interfaces
{
    public interface ILocalizer
    {
        string Localize(string key, string resourceDictionary = null);
    }
}

namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// Source of the app's UI text looked up by key (exported by RalnoVanAppUIStringsProvider).
    /// </summary>
    public interface IRalnoVanAppUIStringsProvider
    {
        string GetUIString(string stringKey);
    }
}

namespace RalnoVan.InssiderPro.Properties
{
    /// <summary>
    /// Hidden-string holder for the program's common texts (its resource class is not in this code base):
    /// each member returns an opaque key of its own, never a text.
    /// </summary>
    internal static class CommonStrings
    {
        internal static string TestToolOpened => nameof(TestToolOpened);
    }
}

namespace RalnoVan.InssiderPro
{
    /// <summary>
    /// The colour scheme of the program's windows.
    /// </summary>
    public enum Skin
    {
        Light,
        Dark
    }
}

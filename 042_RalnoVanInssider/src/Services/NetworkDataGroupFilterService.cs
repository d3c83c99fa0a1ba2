namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The filter service the radio-group menus hold on to.
    /// </summary>
    public class NetworkDataGroupFilterService
    {
    }
}

namespace RalnoVan.Inssider.Enums
{
    public enum ViewType
    { 
        /// <summary>
        /// Numbering starts at one, so zero matches no view.
        /// </summary>
        Assessment = 1, 
        Networks = 2, 
        Channels = 3, 
        Clients = 4 
    }
}

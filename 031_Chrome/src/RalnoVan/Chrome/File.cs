namespace RalnoVan.Chrome
{
    /// <summary>
    /// Locations of resource files the chrome hands to other windows.
    /// </summary>
    public static class File
    {
        /// <summary>Resource dictionary holding the program's logo (not in this code base).</summary>
        public const string ChanalyzerLogoDictionary = "ChanalyzerLogoDictionary.xaml";
    }
}

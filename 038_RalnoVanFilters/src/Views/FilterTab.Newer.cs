namespace RalnoVan.Filters.Views
{
    /// <summary>
    /// The names 085 WifiFiltersController creates, reads and releases filter tabs by.
    /// </summary>
    public sealed partial class FilterTab
    {
        /// <summary>The filter type given at creation (kept in Tag).</summary>
        public int FilterType
        {
            get { return (int)this.Tag; }
        }

        public static FilterTab Create(string text, bool isInclusive, int filterType)
        {
            return new FilterTab(text, isInclusive, filterType);
        }

        public static void Destroy(FilterTab tab)
        {
            tab.Dispose();
        }

        public static string GetFilterTabText(FilterTab tab)
        {
            return tab.ItsText;
        }
    }
}

namespace RalnoVan.Filters.Views
{
    /// <summary>
    /// The names 085 WifiFiltersController uses for what ChannelBandFilterControl does.
    /// </summary>
    public partial class ChannelBandFilterControl
    {
        /// <summary>
        /// Sets the filter options displayed in the popup (SetOptions).
        /// </summary>
        public void UpdateFilterOption(FilterOptions options)
        {
            this.SetOptions(options);
        }

        /// <summary>
        /// Clears the text box and the checked radio button (ClearAll).
        /// </summary>
        public void ResetSelection()
        {
            this.ClearAll();
        }
    }

    /// <summary>
    /// The names 085 WifiFiltersController reads a filter query by.
    /// </summary>
    public partial class FilterQueryEventArgs
    {
        /// <summary>The query text (ItsQueryString).</summary>
        public string FilterInformation
        {
            get { return this.ItsQueryString; }
        }

        /// <summary>Whether the filter is switched on, i.e. includes what it matches (ItsFilterEnableFlag).</summary>
        public bool IsInclusive
        {
            get { return this.ItsFilterEnableFlag; }
        }
    }
}

using System.Collections.Generic;

namespace RalnoVan.Filters.Views
{
    /// <summary>
    /// The names newer callers (085 WifiFiltersController, DropDownFilterControl) use for what the
    /// filter controls do.
    /// </summary>
    public static class FilterControlExtensions
    {
        public static void UpdateFilterOption(this TextFilterControl control, FilterOptions options)
        {
            control.SetOption(options);
        }

        /// <summary>Sets the list the text box suggests from on its next click.</summary>
        public static void UpdateAutoCompleteSource(this TextFilterControl control, List<string> items)
        {
            control.ItsAutoCompleteOptions = items;
        }

        public static void UpdateFilterOption(this CheckBoxFilterControl control, FilterOptions options)
        {
            control.SetOption(options);
        }

        public static void UpdateFilterOption(this DropDownFilterControl control, FilterOptions options)
        {
            control.SetOption(options);
        }

        public static void UncheckTypeFilter(this DropDownFilterControl control, int index)
        {
            control.UncheckOptionAt(index);
        }

        public static void SetItems(this CheckBoxListPopup popup, string[] options)
        {
            popup.SetOptions(options);
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Models;

namespace Inssider.Filters.Windows.Views
{
    /// <summary>
    /// Check box that carries a filter element type and a query string. The registered properties
    /// default to Ssid and to "none", not to null.
    /// </summary>
    public class FilterCheckBox : CheckBox
    {
        #region Private Variables

        /// <summary>
        /// Readonly, so it can only be assigned where it is declared or in a constructor.
        /// </summary>
        private readonly FilterQuery _filterQuery;
        
        #endregion

        #region "Dependency Properties"
        /// <summary>
        /// "Identifies the <see cref="FilterElementTypeProperty" /> dependency property. "
        /// "This field is read-only."</summary>
        public static readonly DependencyProperty FilterElementTypeProperty =
            DependencyProperty.Register("FilterElementType", typeof(FilterElementType), typeof(FilterCheckBox),
                new PropertyMetadata(FilterElementType.Ssid));
        /// <summary>
        /// "Identifies the <see cref="QueryProperty" /> dependency property. "
        /// "This field is read-only."</summary>
        public static readonly DependencyProperty QueryProperty =
            DependencyProperty.Register("Query", typeof(string), typeof(FilterCheckBox),
                new PropertyMetadata("none"));
        #endregion
        #region "Normal Properties"

        /// <summary>
        /// The Query dependency property registered above has "none" as its default value.
        /// </summary>
        public string Query { get; set; }

        /// <summary>
        /// The type of filter checkbox this is.
        /// </summary>
        public FilterElementType FilterElementType { get; set; }
        #endregion
    }
}

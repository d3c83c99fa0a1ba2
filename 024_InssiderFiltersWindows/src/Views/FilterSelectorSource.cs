namespace Inssider.Filters.Windows.Views
{
    using System.ComponentModel.Composition;

    /// <summary>
    /// Imported by the filter selector views.
    /// </summary>
    [Export]
    public class FilterSelectorSource
    {
    }
}

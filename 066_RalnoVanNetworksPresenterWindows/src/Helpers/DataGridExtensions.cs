/*
 * Adds an attached bool, SortDesc, that makes a DataGrid column sort descending on its first
 * header click.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public static class DataGridExtensions
    {

        public static readonly DependencyProperty SortDescProperty =
            DependencyProperty.RegisterAttached("SortDesc", typeof(bool), typeof(DataGridExtensions),
                                                new PropertyMetadata(false, OnSortDescrChanged));

        /// <summary>
        /// The Sorting handler is attached to the grid whenever the value changes. The flag itself
        /// is then read from each column being sorted.
        /// </summary>
        static void OnSortDescrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataGrid datagrid = d as DataGrid;

            if (datagrid != null)
            {
                datagrid.Sorting += OnSorting;
            }
        }

        /// <summary>
        /// This runs before the grid's default sort, which flips the direction. A column already
        /// sorted keeps the normal toggle, while an unsorted flagged column is preset to Ascending
        /// so the default sort flips it to Descending.
        /// </summary>
        static void OnSorting(object sender, DataGridSortingEventArgs e)
        {
            if (e.Column.SortDirection.HasValue)
            {
                return;
            }

            if ((bool)e.Column.GetValue(SortDescProperty))
            {
                e.Column.SortDirection = ListSortDirection.Ascending;
            }
        }

        public static void SetSortDesc(DependencyObject element, bool value)
        {
            element.SetValue(SortDescProperty, value);
        }
        public static bool GetSortDesc(DependencyObject element)
        {
            return (bool)element.GetValue(SortDescProperty);
        }
    }
}

/*
 * A table source base class that gives each row a CustomRow colored by the supplied
 * IRowColorProvider, tracks the last selected row index, and lets derived classes raise a
 * data-source-updated event.
 */
using System;

using AppKit;

using Foundation;

using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.Infrastructure.Mac.UI;
using RalnoVan.Infrastructure.Services;

namespace RalnoVan.NetworksPresenter.Mac.ViewModels
{
    public class BaseTableViewModel : NSTableViewSource
    {
        private EventHandler _dataSourceUpdatedEvent;
        public event EventHandler DataSourceUpdatedEvent
        {
            add { _dataSourceUpdatedEvent += value; }
            remove { _dataSourceUpdatedEvent -= value; }
        }

        protected IRowColorProvider _rowColorProvider;
        protected Deferrer _selectionDeferrer;

        private nint itsLastSelectedRowIndex;
        public nint ItsLastSelectedRowIndex
        {
            get { return itsLastSelectedRowIndex; }
            protected set { itsLastSelectedRowIndex = value; }
        }

        public BaseTableViewModel(IRowColorProvider rowColorProvider)
        {
            _rowColorProvider = rowColorProvider;
            // -1 stands for no selection, matching NSTableView's convention.
            ItsLastSelectedRowIndex = -1;
        }

        /// <summary>
        /// The Export selector makes Cocoa call this for every row view, so each row gets a fresh
        /// CustomRow.
        /// </summary>
        [Export("tableView:rowViewForRow:")]
        public NSTableRowView CoreGetRowView(NSTableView tableView, int row)
        {
            return new CustomRow(row, _rowColorProvider);
        }

        public IDisposable DeferSelection()
        {
            // Replaces any stored deferrer with a new one and returns it for the caller to
            // dispose.
            _selectionDeferrer = new Deferrer();
            return _selectionDeferrer;
        }

        protected virtual void RaiseDataSourceUpdatedEvent()
        {
            _dataSourceUpdatedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}

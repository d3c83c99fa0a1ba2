/*
 * Base for view controllers that show one NSTableView backed by a view model acting as both its
 * delegate and data source. Each constructor creates a UI dispatcher; when the data source raises
 * an update through DataSourceUpdatedEventHandler, a reload is queued on that dispatcher, and the
 * reload reselects the view model's last selected row. AwakeFromNib styles the scroll view and
 * table, wires in the view model, then attaches sort descriptors for the columns a subclass lists
 * as sortable.
 */
using System;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.ViewModels;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   public abstract class BaseTableViewController : NSViewController
   {
      protected MonoMacUIDispatcher _uiDispatcher;

      protected abstract NSTableView ItsTableView { get; }
      protected abstract BaseTableViewModel ItsTableViewModel { get; }

      /// <summary>
      /// Empty by default, so no column gets a sort descriptor unless a subclass overrides this.
      /// </summary>
      protected virtual string[] ItsSortableColumnNames
      {
         get { return new string[0]; }
      }

      public BaseTableViewController(IntPtr handle) : base(handle)
      {
         Initialize();
      }

      [Export("initWithCoder:")]
      public BaseTableViewController(NSCoder coder) : base(coder)
      {
         Initialize();
      }

      public BaseTableViewController(string tableViewName, NSBundle bundle) : base(tableViewName, bundle)
      {
         Initialize();
      }

      void Initialize()
      {
         _uiDispatcher = new MonoMacUIDispatcher();
      }

      protected void DataSourceUpdatedEventHandler(object sender, EventArgs e)
      {
         // The reload goes through the dispatcher with BeginInvoke, so it is queued and not run on
         // the thread that raised the event.
         _uiDispatcher.BeginInvoke(new Action(ReloadData));
      }

      /// <summary>
      /// NOTE: This exists to find the column on the Inssider 3 UI, but it breaks Inssider for mac UI.
      /// </summary>
      public NSTableColumn FindColumnFromIdentifier(string identifier)
      {
         // InvokeOnMainThread waits for the block to finish, so both locals are set before the
         // return. FindColumn gives a negative index when no column has the identifier, and the
         // method then returns null.
         nint columnIndex = -1;
         NSTableColumn result = null;
         InvokeOnMainThread(() =>
        {

           columnIndex = ItsTableView.FindColumn(new NSString(identifier));
           if(columnIndex >= 0)
           {
              result = ItsTableView.TableColumns()[columnIndex];
           }
        });

        return columnIndex < 0 ? null : result;
      }

      protected virtual void ReloadData()
      {
         if(ItsTableView == null) { return; }

         ItsTableView.ReloadData();
         // The last selected row index is reapplied inside the scope returned by DeferSelection
         // and is disposed right after the row is selected.
         using(ItsTableViewModel.DeferSelection())
         {
            ItsTableView.SelectRow(ItsTableViewModel.ItsLastSelectedRowIndex, false);
         }
      }

      /// <summary>
      /// Breaks if you override the method and call the base method.  Because, base method gets
      /// called by rhino so you don't need it.
      /// </summary>
      public override void AwakeFromNib()
      {
         ItsTableView.EnclosingScrollView.DrawsBackground = false;
         
         ItsTableView.EnclosingScrollView.HorizontalScrollElasticity = NSScrollElasticity.None;
         
         ItsTableView.BackgroundColor = NSColor.Clear;
         ItsTableView.EnclosingScrollView.ScrollerStyle = NSScrollerStyle.Overlay;
         ItsTableView.EnclosingScrollView.ScrollerKnobStyle = NSScrollerKnobStyle.Dark;
         
         // The view model serves as both delegate and data source. These references are weak, so
         // the table does not keep the view model alive on its own.
         ItsTableView.WeakDelegate = ItsTableViewModel;
         ItsTableView.WeakDataSource = ItsTableViewModel;

         // Runs after the view model is wired in. It looks up each sortable column by identifier
         // and skips names that match no column.
         AddSortDescriptors();

         MacssiderTableHeaderFormatterFactory.DefaultFormatter.FormatHeader(ItsTableView);
      }

      /// <summary>
      /// Can't be strings in plist file or for table view because of Enterprise.
      /// </summary>
      protected virtual void AddSortDescriptors()
      {
         foreach(var columnId in ItsSortableColumnNames)
         {
            var column = FindColumnFromIdentifier(columnId);
            if(column == null) { continue; }
            // An ascending prototype keyed by the column identifier, so sorting on that column
            // uses the identifier as its key.
            var sort = new NSSortDescriptor(columnId, true);
            column.SortDescriptorPrototype = sort;
         }
      }

      public void ClearSelection()
      {
         ItsTableView.DeselectAll(this);
      }

      public override bool BecomeFirstResponder()
      {
         // Hands first responder status to the table itself, so keyboard input goes to its rows.
         View.Window.MakeFirstResponder(ItsTableView);
         return base.BecomeFirstResponder();
      }
   }
}

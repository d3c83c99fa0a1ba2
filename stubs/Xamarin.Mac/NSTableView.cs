// Stand-in for Xamarin.Mac's AppKit table view: it keeps its columns, source and selection and asks its source for rows as AppKit would; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	/// <summary>The delegate and data source of a table in one object.</summary>
	public class NSTableViewSource : NSObject
	{
		public NSTableViewSource() { }
		public NSTableViewSource(IntPtr handle) : base(handle) { }
		public virtual nint GetRowCount(NSTableView tableView) { return 0; }
		public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) { return null; }
		public virtual void SelectionDidChange(NSNotification notification) { }
		public virtual void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors) { }
		public virtual bool ShouldReorder(NSTableView tableView, nint columnIndex, nint newColumnIndex) { return true; }
	}

	public class NSTableColumn : NSObject
	{
		public NSTableColumn() { HeaderCell = new NSTableHeaderCell(); }
		public NSTableColumn(string identifier) : this() { Identifier = identifier; }
		public NSTableColumn(IntPtr handle) : this() { }
		public NSTableColumn(NSCoder coder) : this() { }
		public virtual string Identifier { get; set; }
		public virtual nfloat Width { get; set; } = 100;
		public virtual nfloat MinWidth { get; set; }
		public virtual nfloat MaxWidth { get; set; } = 10000;
		public virtual bool Hidden { get; set; }
		public virtual string Title { get { return HeaderCell.Title; } set { HeaderCell.Title = value; } }
		public virtual NSTableHeaderCell HeaderCell { get; set; }
		public virtual NSSortDescriptor SortDescriptorPrototype { get; set; }
		public virtual NSTableView TableView { get; internal set; }
	}

	public class NSCell : NSObject
	{
		public NSCell() { }
		public NSCell(IntPtr handle) : base(handle) { }
		public NSCell(NSCoder coder) : base(coder) { }
		public virtual string StringValue { get; set; } = string.Empty;
		public virtual string Title { get { return StringValue; } set { StringValue = value; } }
		public virtual NSAttributedString AttributedStringValue { get { return new NSAttributedString(StringValue); } set { StringValue = value?.Value ?? string.Empty; } }
		public virtual NSTextAlignment Alignment { get; set; }
		public virtual NSFont Font { get; set; }
		public virtual NSColor TextColor { get; set; }
		public virtual NSColor BackgroundColor { get; set; }
		public virtual bool DrawsBackground { get; set; }
	}

	public class NSTableHeaderCell : NSCell
	{
		public NSTableHeaderCell() { }
		public NSTableHeaderCell(IntPtr handle) : base(handle) { }
		public NSTableHeaderCell(NSCoder coder) : base(coder) { }
		public NSTableHeaderCell(string title) { StringValue = title; }
		public virtual void DrawInteriorWithFrame(CGRect cellFrame, NSView inView) { }
		public virtual void DrawWithFrame(CGRect cellFrame, NSView inView) { }
	}

	public class NSTableHeaderView : NSView
	{
		public NSTableHeaderView() { }
		public NSTableHeaderView(IntPtr handle) : base(handle) { }
		public NSTableHeaderView(NSCoder coder) : base(coder) { }
		public virtual NSTableView TableView { get; set; }
	}

	public class NSTableCellView : NSView
	{
		public NSTableCellView() { }
		public NSTableCellView(IntPtr handle) : base(handle) { }
		public NSTableCellView(NSCoder coder) : base(coder) { }
		public virtual NSTextField TextField { get; set; }
		public virtual NSImageView ImageView { get; set; }
		public virtual NSObject ObjectValue { get; set; }
		public virtual NSColor BackgroundColor { get; set; }
	}

	public class NSTableRowView : NSView
	{
		public NSTableRowView() { }
		public NSTableRowView(IntPtr handle) : base(handle) { }
		public NSTableRowView(NSCoder coder) : base(coder) { }
		public virtual bool Selected { get; set; }
		public virtual NSColor BackgroundColor { get; set; }
		public virtual void DrawSelection(CGRect dirtyRect) { }
		public virtual void DrawBackground(CGRect dirtyRect) { }
	}

	/// <summary>
	/// A table: ReloadData asks its source for the row count; ViewForRow asks for a cell as AppKit
	/// does when it draws a row; MakeView gives the cell a nib would hold (a text field and an image view).
	/// </summary>
	public class NSTableView : NSControl
	{
		private readonly List<NSTableColumn> _columns = new List<NSTableColumn>();
		private NSScrollView _scrollView;

		public NSTableView() { }
		public NSTableView(IntPtr handle) : base(handle) { }
		public NSTableView(NSCoder coder) : base(coder) { }

		public virtual NSObject WeakDelegate { get; set; }
		public virtual NSObject WeakDataSource { get; set; }
		public virtual NSTableViewSource Source { get { return WeakDataSource as NSTableViewSource; } set { WeakDataSource = value; WeakDelegate = value; } }
		public virtual NSColor BackgroundColor { get; set; }
		public virtual NSTableHeaderView HeaderView { get; set; }
		public virtual NSSortDescriptor[] SortDescriptors { get; set; } = new NSSortDescriptor[0];
		public virtual bool AllowsColumnReordering { get; set; }
		public virtual nint RowCount { get; private set; }
		public virtual nint SelectedRow { get; private set; } = -1;
		public virtual nfloat RowHeight { get; set; } = 17;

		/// <summary>The scroll view a nib puts a table in.</summary>
		public virtual NSScrollView EnclosingScrollView
		{
			get
			{
				if (_scrollView == null)
				{
					_scrollView = new NSScrollView();
					_scrollView.AddSubview(this);
					_scrollView.DocumentView = this;
				}
				return _scrollView;
			}
		}

		public virtual NSTableColumn[] TableColumns() { return _columns.ToArray(); }

		public virtual void AddColumn(NSTableColumn column)
		{
			_columns.Add(column);
			column.TableView = this;
		}

		public virtual void RemoveColumn(NSTableColumn column) { _columns.Remove(column); }

		public virtual nint FindColumn(NSString identifier)
		{
			return _columns.FindIndex(c => c.Identifier == (string)identifier);
		}

		public virtual void MoveColumn(nint oldIndex, nint newIndex)
		{
			var column = _columns[(int)oldIndex];
			_columns.RemoveAt((int)oldIndex);
			_columns.Insert((int)newIndex, column);
		}

		public virtual void ReloadData()
		{
			var source = Source;
			RowCount = source == null ? 0 : source.GetRowCount(this);
			if (SelectedRow >= RowCount)
			{
				SelectedRow = -1;
			}
		}

		/// <summary>The cell of a row and column, made by the source as when AppKit draws the row.</summary>
		public virtual NSView ViewForRow(nint row, NSTableColumn column)
		{
			return Source?.GetViewForItem(this, column, row);
		}

		public virtual NSView MakeView(string identifier, NSObject owner)
		{
			return new NSTableCellView { Identifier = identifier, TextField = new NSTextField(), ImageView = new NSImageView() };
		}

		public virtual nint RowForView(NSView view) { return -1; }

		/// <summary>Selects a row (or none, with a negative row) and tells the delegate, as AppKit does.</summary>
		public virtual void SelectRow(nint row, bool byExtendingSelection)
		{
			nint newRow = row >= 0 && row < RowCount ? row : -1;
			bool changed = newRow != SelectedRow;
			SelectedRow = newRow;
			if (changed)
			{
				(WeakDelegate as NSTableViewSource)?.SelectionDidChange(new NSNotification("NSTableViewSelectionDidChangeNotification", this));
			}
		}

		public virtual void DeselectAll(NSObject sender) { SelectRow(-1, false); }

		public virtual void ScrollRowToVisible(nint row) { }

		public virtual NSView GetView(nint column, nint row, bool makeIfNecessary)
		{
			return makeIfNecessary && column < _columns.Count ? ViewForRow(row, _columns[(int)column]) : null;
		}
	}
}

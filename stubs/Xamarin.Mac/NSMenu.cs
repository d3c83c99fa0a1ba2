// Stand-in for Xamarin.Mac's AppKit menus: menus and items that hold their items, titles, states, represented objects and actions; a test or run "clicks" an item with PerformActivate.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace AppKit
{
	public class NSMenu : NSObject
	{
		private readonly List<NSMenuItem> _items = new List<NSMenuItem>();

		public NSMenu() { Title = string.Empty; }
		public NSMenu(string title) { Title = title; }
		public NSMenu(IntPtr handle) : base(handle) { }
		public NSMenu(NSCoder coder) : base(coder) { }

		public virtual string Title { get; set; }
		public virtual bool AutoEnablesItems { get; set; } = true;
		public virtual NSMenuItem[] Items { get { return _items.ToArray(); } }
		public virtual nint Count { get { return _items.Count; } }

		public virtual void AddItem(NSMenuItem newItem) { InsertItem(newItem, _items.Count); }

		public virtual void InsertItem(NSMenuItem newItem, nint index)
		{
			if (newItem.Menu != null)
			{
				throw new InvalidOperationException("Item to be inserted into menu already is in another menu");
			}
			_items.Insert((int)Math.Min(index, _items.Count), newItem);
			newItem.Menu = this;
		}

		/// <summary>Removing an item that is not in the menu (or null) fails, as in AppKit.</summary>
		public virtual void RemoveItem(NSMenuItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(nameof(item));
			}
			if (_items.Remove(item))
			{
				item.Menu = null;
			}
		}

		public virtual void RemoveItemAt(nint index) { RemoveItem(_items[(int)index]); }

		public virtual void RemoveAllItems()
		{
			foreach (var item in _items)
			{
				item.Menu = null;
			}
			_items.Clear();
		}

		public virtual NSMenuItem ItemAt(nint index) { return index >= 0 && index < _items.Count ? _items[(int)index] : null; }
		public virtual NSMenuItem ItemWithTag(nint tag) { return _items.FirstOrDefault(i => i.Tag == tag); }
		public virtual NSMenuItem ItemWithTitle(string title) { return _items.FirstOrDefault(i => i.Title == title); }
		public virtual nint IndexOf(NSMenuItem item) { return _items.IndexOf(item); }
	}

	public class NSMenuItem : NSObject
	{
		private NSMenu _submenu;

		public NSMenuItem() { Title = string.Empty; }
		public NSMenuItem(string title) { Title = title; }
		public NSMenuItem(string title, EventHandler handler) : this(title) { Activated += handler; }
		public NSMenuItem(IntPtr handle) : base(handle) { }

		public static NSMenuItem SeparatorItem { get { return new NSMenuItem { IsSeparatorItem = true }; } }

		public virtual string Title { get; set; }
		public virtual NSAttributedString AttributedTitle { get; set; }
		public virtual nint Tag { get; set; }
		public virtual NSCellStateValue State { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Hidden { get; set; }
		public virtual bool IsSeparatorItem { get; private set; }
		public virtual string KeyEquivalent { get; set; } = string.Empty;
		public virtual NSObject RepresentedObject { get; set; }
		public virtual NSObject Target { get; set; }
		public virtual ObjCRuntime.Selector Action { get; set; }
		public virtual NSMenu Menu { get; internal set; }

		public virtual NSMenu Submenu
		{
			get { return _submenu; }
			set
			{
				_submenu = value;
				HasSubmenu = value != null;
			}
		}

		public virtual bool HasSubmenu { get; private set; }

		public event EventHandler Activated;

		/// <summary>What AppKit does when a user picks the item: its handler runs, else its action is sent.</summary>
		public virtual void PerformActivate()
		{
			if (Enabled && Activated != null)
			{
				Activated(this, EventArgs.Empty);
			}
			else if (Enabled)
			{
				NSApplication.SharedApplication.SendAction(Action, Target, this);
			}
		}
	}
}

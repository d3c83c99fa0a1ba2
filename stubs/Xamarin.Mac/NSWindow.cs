// Stand-in for Xamarin.Mac's AppKit windows and controllers: a window made from a nib that is not here is the class registered under the nib's name, with new outlets (see NibLoader); ordering one front only marks it visible and says so on standard error.
using System;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	public enum NSWindowOrderingMode { Below = -1, Out = 0, Above = 1 }

	public class NSWindow : NSResponder
	{
		private NSView _contentView;

		public NSWindow() { }
		public NSWindow(IntPtr handle) : base(handle) { }
		public NSWindow(NSCoder coder) : base(coder) { }

		public virtual string Title { get; set; } = string.Empty;
		public virtual CGRect Frame { get; private set; } = new CGRect(0, 0, 800, 600);
		public virtual bool IsVisible { get; private set; }
		public virtual NSWindow ParentWindow { get; private set; }
		public virtual NSResponder FirstResponder { get; private set; }
		public virtual NSWindowController WindowController { get; set; }

		public virtual NSView ContentView
		{
			get
			{
				if (_contentView == null)
				{
					ContentView = new NSView(new CGRect(0, 0, Frame.Width, Frame.Height));
				}
				return _contentView;
			}
			set
			{
				_contentView = value;
				if (value != null)
				{
					value.Window = this;
				}
			}
		}

		public virtual void SetFrame(CGRect frameRect, bool display) { Frame = frameRect; }

		/// <summary>Raised when SetContentSize changes the window's size.</summary>
		public event EventHandler DidResize;

		public virtual void SetContentSize(CGSize size)
		{
			Frame = new CGRect(Frame.X, Frame.Y, size.Width, size.Height);
			DidResize?.Invoke(this, EventArgs.Empty);
		}

		public virtual void MakeKeyAndOrderFront(NSObject sender)
		{
			if (!IsVisible)
			{
				IsVisible = true;
				Console.Error.WriteLine("AppKit stand-in: window {0} '{1}' ordered front.", GetType().Name, Title);
			}
			NSApplication.SharedApplication.WindowShown(this);
		}

		public virtual void OrderOut(NSObject sender) { IsVisible = false; }

		public virtual void AddChildWindow(NSWindow childWindow, NSWindowOrderingMode place)
		{
			childWindow.ParentWindow = this;
			childWindow.MakeKeyAndOrderFront(this);
		}

		public virtual bool MakeFirstResponder(NSResponder responder)
		{
			FirstResponder = responder;
			return true;
		}

		public virtual void Close()
		{
			if (!IsVisible)
			{
				return;
			}
			IsVisible = false;
			Console.Error.WriteLine("AppKit stand-in: window {0} closed.", GetType().Name);
			NSApplication.SharedApplication.WindowClosed(this);
		}
	}

	public class NSPanel : NSWindow
	{
		public NSPanel() { }
		public NSPanel(IntPtr handle) : base(handle) { }
		public NSPanel(NSCoder coder) : base(coder) { }
	}

	/// <summary>
	/// A save panel. No one is there to pick a file: RunModal answers with ChosenPath, the path a
	/// run or test hands it (1 = Save), or 0 (Cancel) when none was handed.
	/// </summary>
	public class NSSavePanel : NSPanel
	{
		/// <summary>The file the next save panel is answered with; null answers Cancel.</summary>
		public static string ChosenPath { get; set; }

		public static NSSavePanel SavePanel { get { return new NSSavePanel(); } }

		public virtual bool ExtensionHidden { get; set; }
		public virtual bool CanCreateDirectories { get; set; }
		public virtual bool CanSelectHiddenExtension { get; set; }
		public virtual bool PreventsApplicationTerminationWhenModal { get; set; }
		public virtual string[] AllowedFileTypes { get; set; }
		public virtual NSUrl Url { get; private set; }

		public virtual nint RunModal()
		{
			string path = ChosenPath;
			if (path == null)
			{
				return 0;
			}
			Url = new NSUrl(new Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri);
			return 1;
		}
	}

	public class NSWindowController : NSResponder
	{
		private readonly string _windowNibName;
		private NSWindow _window;

		public NSWindowController() { }
		public NSWindowController(IntPtr handle) : base(handle) { }
		public NSWindowController(NSCoder coder) : base(coder) { }
		public NSWindowController(string windowNibName) { _windowNibName = windowNibName; }
		public NSWindowController(NSWindow window) { _window = window; }

		public virtual string WindowNibName { get { return _windowNibName; } }

		/// <summary>Loads the "nib" on first use, as AppKit does, then calls WindowDidLoad.</summary>
		public virtual NSWindow Window
		{
			get
			{
				if (_window == null)
				{
					_window = NibLoader.CreateRegistered<NSWindow>(_windowNibName, typeof(NSWindow));
					_window.WindowController = this;
					NibLoader.Load(this, _window, _windowNibName);
					WindowDidLoad();
				}
				return _window;
			}
			set { _window = value; }
		}

		public virtual void WindowDidLoad() { }
		public virtual void ShowWindow(NSObject sender) { Window.MakeKeyAndOrderFront(sender); }
		public virtual void Close() { Window.Close(); }
	}

	public class NSViewController : NSResponder
	{
		private readonly string _nibName;
		private NSView _view;

		public NSViewController() { }
		public NSViewController(IntPtr handle) : base(handle) { }
		public NSViewController(NSCoder coder) : base(coder) { }
		public NSViewController(string nibNameOrNull, NSBundle nibBundleOrNull) { _nibName = nibNameOrNull; }

		public virtual string NibName { get { return _nibName; } }
		public virtual NSObject RepresentedObject { get; set; }
		public virtual string Title { get; set; }

		/// <summary>Loads the "nib" on first use, as AppKit does.</summary>
		public virtual NSView View
		{
			get
			{
				if (_view == null)
				{
					LoadView();
				}
				return _view;
			}
			set { _view = value; }
		}

		public virtual void LoadView()
		{
			_view = NibLoader.CreateRegistered<NSView>(_nibName, typeof(NSView));
			NibLoader.Load(this, _view, _nibName);
			ViewDidLoad();
		}

		public virtual void ViewDidLoad() { }
	}
}

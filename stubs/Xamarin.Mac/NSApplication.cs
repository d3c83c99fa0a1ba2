// Stand-in for Xamarin.Mac's AppKit application (NSApplication, NSApplicationDelegate): Main runs the delegate's launch callbacks, then a main-thread loop; nothing is shown.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Foundation;

namespace AppKit
{
	public enum NSApplicationTerminateReply { Cancel = 0, Now = 1, Later = 2 }

	public class NSApplicationDelegate : NSObject
	{
		public NSApplicationDelegate() { }
		public NSApplicationDelegate(IntPtr handle) : base(handle) { }
		public virtual void WillFinishLaunching(NSNotification notification) { }
		public virtual void DidFinishLaunching(NSNotification notification) { }
		public virtual bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender) { return false; }
		public virtual NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender) { return NSApplicationTerminateReply.Now; }
		public virtual void WillTerminate(NSNotification notification) { }
	}

	/// <summary>
	/// The application. Init marks the calling thread as the main thread. Main creates the class
	/// registered as "AppDelegate" in the entry assembly (as MainMenu.xib would), runs its launch
	/// callbacks and then the main-thread loop until Terminate. Without Main (as in tests) work
	/// meant for the main thread runs at once on the calling thread.
	/// </summary>
	public class NSApplication : NSResponder
	{
		private static NSApplication _shared;
		private static Thread _mainThread;
		private static BlockingCollection<Action> _loop;
		private readonly List<NSWindow> _windows = new List<NSWindow>();

		public static NSApplication SharedApplication
		{
			get { return _shared ?? (_shared = new NSApplication()); }
		}

		public NSApplicationDelegate Delegate { get; set; }

		/// <summary>The menu bar: Main reads it from the bundle's main nib; empty until then (and in tests).</summary>
		public NSMenu MainMenu { get; set; } = new NSMenu();

		/// <summary>True once Terminate has been accepted.</summary>
		public bool Terminated { get; private set; }

		public NSWindow ModalWindow { get; private set; }

		public NSWindow[] Windows { get { lock (_windows) return _windows.ToArray(); } }

		public static void Init()
		{
			_mainThread = Thread.CurrentThread;
			_shared = _shared ?? new NSApplication();
		}

		public static void EnsureUIThread()
		{
			if (_mainThread != null && _loop != null && Thread.CurrentThread != _mainThread)
			{
				throw new InvalidOperationException("AppKit consistency error: you are calling a method that can only be invoked from the UI thread.");
			}
		}

		public static void Main(string[] args)
		{
			if (_mainThread == null)
			{
				Init();
			}
			NSApplication app = SharedApplication;
			app.MainMenu = NibLoader.LoadMainMenu(NSBundle.MainBundle);
			Type delegateType = FindAppDelegate(Assembly.GetEntryAssembly());
			if (delegateType != null && app.Delegate == null)
			{
				app.Delegate = (NSApplicationDelegate)Activator.CreateInstance(delegateType, true);
				app.Delegate.AwakeFromNib();
			}
			else if (delegateType == null && app.Delegate == null)
			{
				Console.Error.WriteLine("AppKit stand-in: no class registered as AppDelegate in {0}; the application runs with no window.",
					Assembly.GetEntryAssembly()?.GetName().Name);
			}
			_loop = new BlockingCollection<Action>();
			Run(() => app.Delegate?.WillFinishLaunching(new NSNotification("NSApplicationWillFinishLaunchingNotification")));
			Run(() => app.Delegate?.DidFinishLaunching(new NSNotification("NSApplicationDidFinishLaunchingNotification")));
			while (!app.Terminated)
			{
				Action action;
				if (_loop.TryTake(out action, 200))
				{
					Run(action);
				}
			}
			Environment.Exit(0);
		}

		private static void Run(Action action)
		{
			if (!SharedApplication.Terminated)
			{
				action();
			}
		}

		private static Type FindAppDelegate(Assembly entry)
		{
			if (entry == null)
			{
				return null;
			}
			Type[] types;
			try
			{
				types = entry.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types.Where(t => t != null).ToArray();
			}
			var delegates = types.Where(t => typeof(NSApplicationDelegate).IsAssignableFrom(t) && !t.IsAbstract).ToList();
			return delegates.FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == "AppDelegate") ?? delegates.FirstOrDefault();
		}

		/// <summary>Runs an action on the main thread: queued while Main's loop runs off that thread, else at once.</summary>
		public static void RunOnMainThread(Action action, bool wait)
		{
			if (_loop == null || Thread.CurrentThread == _mainThread)
			{
				action();
				return;
			}
			if (!wait)
			{
				_loop.Add(action);
				return;
			}
			using (var done = new ManualResetEventSlim())
			{
				Exception error = null;
				_loop.Add(() =>
				{
					try { action(); }
					catch (Exception e) { error = e; }
					finally { done.Set(); }
				});
				done.Wait();
				if (error != null)
				{
					throw new TargetInvocationException(error);
				}
			}
		}

		/// <summary>
		/// Asks the delegate, then ends the application: under Main the process exits (as on macOS,
		/// the call does not return); without Main only Terminated is set.
		/// </summary>
		public void Terminate(NSObject sender)
		{
			if (Delegate != null && Delegate.ApplicationShouldTerminate(this) != NSApplicationTerminateReply.Now)
			{
				return;
			}
			Delegate?.WillTerminate(new NSNotification("NSApplicationWillTerminateNotification"));
			Terminated = true;
			Console.Error.WriteLine("AppKit stand-in: application terminated.");
			if (_loop != null)
			{
				Environment.Exit(0);
			}
		}

		/// <summary>A sheet is shown at once over its window.</summary>
		public void BeginSheet(NSWindow sheet, NSWindow docWindow)
		{
			ModalWindow = sheet;
			sheet.MakeKeyAndOrderFront(docWindow);
		}

		/// <summary>
		/// Sends an action to the method of the target (else of the delegate, where the responder
		/// chain ends) that answers its selector; false when none does.
		/// </summary>
		public bool SendAction(ObjCRuntime.Selector action, NSObject target, NSObject sender)
		{
			object receiver = target ?? (object)Delegate;
			MethodInfo method = action == null || receiver == null ? null : receiver.GetType()
				.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.GetCustomAttributes<ExportAttribute>(true).Any(e => e.Selector == action.Name));
			if (method == null)
			{
				return false;
			}
			method.Invoke(receiver, method.GetParameters().Length == 0 ? null : new object[] { sender });
			return true;
		}

		/// <summary>A modal window is shown at once; nothing blocks here, and StopModal ends its session.</summary>
		public nint RunModalForWindow(NSWindow window)
		{
			ModalWindow = window;
			window.MakeKeyAndOrderFront(this);
			return 0;
		}

		public void StopModal()
		{
			ModalWindow = null;
		}

		internal void WindowShown(NSWindow window)
		{
			lock (_windows)
			{
				if (!_windows.Contains(window))
				{
					_windows.Add(window);
				}
			}
		}

		/// <summary>When the last visible window closes the delegate may end the application.</summary>
		internal void WindowClosed(NSWindow window)
		{
			bool anyVisible;
			lock (_windows)
			{
				_windows.Remove(window);
				anyVisible = _windows.Any(w => w.IsVisible);
			}
			if (!anyVisible && Delegate != null && Delegate.ApplicationShouldTerminateAfterLastWindowClosed(this))
			{
				Terminate(this);
			}
		}
	}
}

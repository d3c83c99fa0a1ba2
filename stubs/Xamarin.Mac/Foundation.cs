// Stand-in for Xamarin.Mac's Foundation namespace (macOS is its host; no registry serves it): plain objects that hold the values they are given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using AppKit;

namespace Foundation
{
	/// <summary>The root object. There is no native peer: Handle is always zero.</summary>
	[Register("NSObject", true)]
	public class NSObject : IDisposable
	{
		public NSObject() { }
		public NSObject(IntPtr handle) { }
		public NSObject(NSCoder coder) { }

		public virtual IntPtr Handle { get { return IntPtr.Zero; } }

		/// <summary>Called once the nib (here: the stand-in's NibLoader) has filled the outlets.</summary>
		public virtual void AwakeFromNib() { }

		public virtual NSObject MutableCopy() { return (NSObject)MemberwiseClone(); }

		/// <summary>Runs the action on the main thread (see NSApplication's loop); inline when already there or when no loop runs.</summary>
		public void InvokeOnMainThread(Action action) { NSApplication.RunOnMainThread(action, true); }

		public void BeginInvokeOnMainThread(Action action) { NSApplication.RunOnMainThread(action, false); }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) { }
	}

	public class NSCoder : NSObject { }

	public class NSAutoreleasePool : NSObject { }

	public class NSString : NSObject
	{
		private readonly string _value;
		public NSString(string value) { _value = value ?? string.Empty; }
		public static implicit operator string(NSString value) { return value == null ? null : value._value; }
		public static explicit operator NSString(string value) { return value == null ? null : new NSString(value); }
		public override string ToString() { return _value; }
		public override bool Equals(object obj) { return obj is NSString && ((NSString)obj)._value == _value; }
		public override int GetHashCode() { return _value.GetHashCode(); }
	}

	public class NSNumber : NSObject
	{
		private readonly double _value;
		public NSNumber(int value) { _value = value; }
		public NSNumber(double value) { _value = value; }
		public NSNumber(bool value) { _value = value ? 1 : 0; }
		public int Int32Value { get { return (int)_value; } }
		public bool BoolValue { get { return _value != 0; } }
		public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
	}

	public class NSUrl : NSObject
	{
		public NSUrl(string url) { AbsoluteString = url; }
		public string AbsoluteString { get; private set; }
		public string Path { get { return Uri.TryCreate(AbsoluteString, UriKind.Absolute, out var u) && u.IsFile ? u.LocalPath : AbsoluteString; } }
		public override string ToString() { return AbsoluteString; }
	}

	public struct NSRange
	{
		public nint Location;
		public nint Length;
		public NSRange(nint start, nint len) { Location = start; Length = len; }
	}

	public class NSAttributedString : NSObject
	{
		public NSAttributedString(string str) { Value = str; }
		public NSAttributedString(string str, CoreText.CTStringAttributes attributes) { Value = str; Attributes = attributes; }
		public NSAttributedString(string str, NSDictionary attributes) { Value = str; Dictionary = attributes; }
		public string Value { get; private set; }
		public CoreText.CTStringAttributes Attributes { get; private set; }
		public NSDictionary Dictionary { get; private set; }
		/// <summary>Nothing is laid out here, so a string measures empty.</summary>
		public CoreGraphics.CGSize Size { get { return CoreGraphics.CGSize.Empty; } }
		public override string ToString() { return Value; }
	}

	public class NSSortDescriptor : NSObject
	{
		public NSSortDescriptor(string key, bool ascending) { Key = key; Ascending = ascending; }
		public string Key { get; private set; }
		public bool Ascending { get; private set; }
	}

	public class NSNotification : NSObject
	{
		public NSNotification() { }
		public NSNotification(string name) { Name = name; }
		public NSNotification(string name, NSObject obj) { Name = name; Object = obj; }
		public string Name { get; private set; }
		/// <summary>The object that posted the notification (a table for a selection change).</summary>
		public NSObject Object { get; private set; }
	}

	public class NSNotificationEventArgs : EventArgs
	{
		public NSNotificationEventArgs(NSNotification notification) { Notification = notification; }
		public NSNotification Notification { get; private set; }
	}

	/// <summary>A key-value store; FromFile reads an XML property list.</summary>
	public class NSDictionary : NSObject
	{
		internal readonly Dictionary<string, NSObject> Values = new Dictionary<string, NSObject>();

		public NSObject this[string key] { get { NSObject v; return Values.TryGetValue(key, out v) ? v : null; } }
		public NSObject this[NSString key] { get { return this[(string)key]; } }
		public nuint Count { get { return (nuint)Values.Count; } }

		public static NSDictionary FromObjectsAndKeys(NSObject[] objects, NSObject[] keys)
		{
			var d = new NSDictionary();
			for (int i = 0; i < keys.Length; i++)
			{
				d.Values[keys[i].ToString()] = objects[i];
			}
			return d;
		}

		/// <summary>Null when the path is null or the file is missing, as on macOS.</summary>
		public static NSDictionary FromFile(string path)
		{
			if (path == null || !File.Exists(path))
			{
				return null;
			}
			XElement dict = XDocument.Load(path).Root?.Element("dict");
			return dict == null ? null : (NSDictionary)PropertyList.Read(dict);
		}
	}

	/// <summary>The values of an XML property list (dict, string, integer, real, true, false, array).</summary>
	internal static class PropertyList
	{
		public static NSObject Read(XElement e)
		{
			switch (e.Name.LocalName)
			{
				case "dict":
					var d = new NSDictionary();
					var items = e.Elements().ToList();
					for (int i = 0; i + 1 < items.Count; i += 2)
					{
						d.Values[items[i].Value] = Read(items[i + 1]);
					}
					return d;
				case "integer":
				case "real":
					return new NSNumber(double.Parse(e.Value, CultureInfo.InvariantCulture));
				case "true":
					return new NSNumber(true);
				case "false":
					return new NSNumber(false);
				case "array":
					return new NSArray(e.Elements().Select(Read).ToArray());
				default:
					return new NSString(e.Value);
			}
		}
	}

	public class NSArray : NSObject
	{
		public NSArray(NSObject[] items) { Items = items; }
		public NSObject[] Items { get; private set; }
	}

	/// <summary>An unordered set of objects; enumerating it gives them.</summary>
	public class NSSet<TKey> : NSObject, IEnumerable<TKey> where TKey : NSObject
	{
		private readonly HashSet<TKey> _items;
		public NSSet(params TKey[] objs) { _items = new HashSet<TKey>(objs); }
		public IEnumerator<TKey> GetEnumerator() { return _items.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>An error an API hands back in its out parameter.</summary>
	public class NSError : NSObject
	{
		internal NSError(string localizedDescription) { LocalizedDescription = localizedDescription; }
		public string LocalizedDescription { get; private set; }
	}

	/// <summary>
	/// The app bundle: the directory of the entry assembly. Its Info.plist (beside the exe) answers
	/// ObjectForInfoDictionary; resources are files in that directory.
	/// </summary>
	public class NSBundle : NSObject
	{
		private static NSBundle _main;
		private NSDictionary _info;

		private NSBundle(string path) { BundlePath = path; }

		public static NSBundle MainBundle
		{
			get
			{
				if (_main == null)
				{
					Assembly entry = Assembly.GetEntryAssembly() ?? typeof(NSBundle).Assembly;
					_main = new NSBundle(Path.GetDirectoryName(Path.GetFullPath(entry.Location)));
				}
				return _main;
			}
		}

		/// <summary>Points the main bundle at a folder (a test's own Info.plist); the exe's folder otherwise.</summary>
		public static void SetMainBundlePath(string path)
		{
			_main = path == null ? null : new NSBundle(path);
		}

		public string BundlePath { get; private set; }
		public string ResourcePath { get { return BundlePath; } }

		/// <summary>The value of an Info.plist key; null when the key (or the file) is missing.</summary>
		public NSObject ObjectForInfoDictionary(string key)
		{
			if (_info == null)
			{
				_info = NSDictionary.FromFile(Path.Combine(BundlePath, "Info.plist")) ?? new NSDictionary();
			}
			return _info[key];
		}

		/// <summary>The path of a resource file; null when there is none.</summary>
		public string PathForResource(string name, string ofType)
		{
			string path = Path.Combine(ResourcePath, string.IsNullOrEmpty(ofType) ? name : name + "." + ofType);
			return File.Exists(path) ? path : null;
		}
	}

	/// <summary>The user's defaults, kept in memory for the run: values set win over registered defaults.</summary>
	public class NSUserDefaults : NSObject
	{
		private readonly Dictionary<string, NSObject> _values = new Dictionary<string, NSObject>();
		private readonly Dictionary<string, NSObject> _registered = new Dictionary<string, NSObject>();

		public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults();

		public void RegisterDefaults(NSDictionary registrationDictionary)
		{
			if (registrationDictionary == null)
			{
				return;
			}
			foreach (var pair in registrationDictionary.Values)
			{
				_registered[pair.Key] = pair.Value;
			}
		}

		public NSObject this[string key]
		{
			get { NSObject v; return _values.TryGetValue(key, out v) || _registered.TryGetValue(key, out v) ? v : null; }
			set { _values[key] = value; }
		}

		public string StringForKey(string key) { return this[key]?.ToString(); }
		public bool BoolForKey(string key) { var n = this[key] as NSNumber; return n != null && n.BoolValue; }
		public nint IntForKey(string key) { var n = this[key] as NSNumber; return n == null ? 0 : n.Int32Value; }
		public void SetString(string value, string key) { this[key] = value == null ? null : new NSString(value); }
		public void SetBool(bool value, string key) { this[key] = new NSNumber(value); }
		public void SetInt(nint value, string key) { this[key] = new NSNumber((int)value); }
		public void RemoveObject(string key) { _values.Remove(key); }
		public bool Synchronize() { return true; }
	}

	/// <summary>A timer whose ticks run on the main thread (see NSApplication.RunOnMainThread).</summary>
	public class NSTimer : NSObject
	{
		private System.Threading.Timer _timer;

		public static NSTimer CreateRepeatingScheduledTimer(TimeSpan interval, Action<NSTimer> block)
		{
			var t = new NSTimer();
			long ms = Math.Max(1, (long)interval.TotalMilliseconds);
			t._timer = new System.Threading.Timer(_ => NSApplication.RunOnMainThread(() => block(t), false), null, ms, ms);
			return t;
		}

		public void Invalidate()
		{
			_timer?.Dispose();
			_timer = null;
		}

		protected override void Dispose(bool disposing)
		{
			Invalidate();
			base.Dispose(disposing);
		}
	}
}

namespace System
{
	[Serializable]
	public struct nuint
	{
		private readonly ulong v;
		public ulong Value { get { return v; } }
		public nuint(ulong value) { v = value; }
		public static explicit operator nuint(int v) { return new nuint((ulong)v); }
		public static implicit operator ulong(nuint v) { return v.Value; }
		public override string ToString() { return Value.ToString(CultureInfo.CurrentCulture); }
	}
}

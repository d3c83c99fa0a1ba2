// Stand-in for Xamarin.Mac's nib loading: the nibs are not here, so a window or view controller made from a nib name gets the class registered under that name (or the plain base class) and each [Outlet] a new instance of its declared type; where the bundle holds a nib as a .xib, the table views its owner's outlets connect get its table columns, and the main menu is read from the bundle's main nib (its menu items' titles, tags, actions and submenus).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
	internal static class NibLoader
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>A new object of the class registered under the name that derives from the base type; else of the fallback type.</summary>
		public static T CreateRegistered<T>(string name, Type fallback) where T : class
		{
			Type type = FindRegistered(name, typeof(T)) ?? fallback;
			return (T)Create(type);
		}

		private static Type FindRegistered(string name, Type baseType)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic)
				{
					continue;
				}
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && IsRegistered(t, name, baseType))
					{
						return t;
					}
				}
			}
			return null;
		}

		private static bool IsRegistered(Type t, string name, Type baseType)
		{
			try
			{
				return !t.IsAbstract && baseType.IsAssignableFrom(t)
					&& t.GetCustomAttributes(typeof(RegisterAttribute), false).Cast<RegisterAttribute>().Any(r => r.Name == name);
			}
			catch (TypeLoadException)
			{
				// A type whose base cannot load here (the library's WPF types under Mono) is no nib class.
				return false;
			}
		}

		/// <summary>Creates an object as a nib would: through its coder, handle or parameterless constructor.</summary>
		public static object Create(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(Members & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				return ctor.Invoke(null);
			}
			ctor = type.GetConstructor(Members & ~BindingFlags.DeclaredOnly, null, new[] { typeof(NSCoder) }, null);
			if (ctor != null)
			{
				return ctor.Invoke(new object[] { new NSCoder() });
			}
			ctor = type.GetConstructor(Members & ~BindingFlags.DeclaredOnly, null, new[] { typeof(IntPtr) }, null);
			if (ctor != null)
			{
				return ctor.Invoke(new object[] { IntPtr.Zero });
			}
			return null;
		}

		/// <summary>Gives each empty [Outlet] of the object a new instance of its declared type; returns the new objects.</summary>
		public static List<object> FillOutlets(object owner)
		{
			var made = new List<object>();
			for (Type t = owner.GetType(); t != null && t != typeof(NSObject); t = t.BaseType)
			{
				foreach (PropertyInfo p in t.GetProperties(Members))
				{
					if (p.IsDefined(typeof(OutletAttribute), false) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
						&& p.GetValue(owner) == null && Creatable(p.PropertyType))
					{
						object value = Create(p.PropertyType);
						if (value != null)
						{
							p.SetValue(owner, value);
							made.Add(value);
						}
					}
				}
				foreach (FieldInfo f in t.GetFields(Members))
				{
					if (f.IsDefined(typeof(OutletAttribute), false) && f.GetValue(owner) == null && Creatable(f.FieldType))
					{
						object value = Create(f.FieldType);
						if (value != null)
						{
							f.SetValue(owner, value);
							made.Add(value);
						}
					}
				}
			}
			return made;
		}

		private static bool Creatable(Type type)
		{
			return typeof(NSObject).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface;
		}

		/// <summary>The main menu of the bundle's main nib (Info.plist NSMainNibFile), read from its .xib; empty when there is none.</summary>
		public static NSMenu LoadMainMenu(NSBundle bundle)
		{
			string name = bundle.ObjectForInfoDictionary("NSMainNibFile")?.ToString();
			string path = name == null ? null : bundle.PathForResource(name, "xib");
			XElement menu = path == null ? null : XDocument.Load(path).Descendants("menu").FirstOrDefault(m => (string)m.Attribute("systemMenu") == "main");
			return menu == null ? new NSMenu() : ReadMenu(menu);
		}

		private static NSMenu ReadMenu(XElement menu)
		{
			var result = new NSMenu((string)menu.Attribute("title") ?? string.Empty);
			foreach (XElement element in menu.Elements("items").Elements("menuItem"))
			{
				NSMenuItem item = (string)element.Attribute("isSeparatorItem") == "YES" ? NSMenuItem.SeparatorItem : new NSMenuItem((string)element.Attribute("title") ?? string.Empty);
				item.Tag = (int?)element.Attribute("tag") ?? 0;
				item.KeyEquivalent = (string)element.Attribute("keyEquivalent") ?? string.Empty;
				XElement action = element.Elements("connections").Elements("action").FirstOrDefault();
				item.Action = action == null ? null : new ObjCRuntime.Selector((string)action.Attribute("selector"));
				XElement submenu = element.Elements("menu").FirstOrDefault(m => (string)m.Attribute("key") == "submenu");
				if (submenu != null)
				{
					item.Submenu = ReadMenu(submenu);
				}
				result.AddItem(item);
			}
			return result;
		}

		/// <summary>Where the bundle holds the nib as a .xib, each table view an outlet of its File's Owner connects gets the xib's columns.</summary>
		private static void AddTableColumns(NSObject owner, string nibName)
		{
			string path = string.IsNullOrEmpty(nibName) ? null : NSBundle.MainBundle.PathForResource(nibName, "xib");
			if (path == null)
			{
				return;
			}
			XDocument xib = XDocument.Load(path);
			XElement fileOwner = xib.Descendants("customObject").FirstOrDefault(e => (string)e.Attribute("id") == "-2");
			foreach (XElement outlet in fileOwner?.Elements("connections").Elements("outlet") ?? Enumerable.Empty<XElement>())
			{
				XElement table = xib.Descendants("tableView").FirstOrDefault(e => (string)e.Attribute("id") == (string)outlet.Attribute("destination"));
				NSTableView tableView = table == null ? null : OutletValue(owner, (string)outlet.Attribute("property")) as NSTableView;
				if (tableView == null)
				{
					continue;
				}
				foreach (XElement column in table.Elements("tableColumns").Elements("tableColumn"))
				{
					var tableColumn = new NSTableColumn((string)column.Attribute("identifier"));
					tableColumn.Width = (float?)column.Attribute("width") ?? 100;
					tableColumn.Hidden = (string)column.Attribute("hidden") == "YES";
					tableView.AddColumn(tableColumn);
				}
			}
		}

		private static object OutletValue(object owner, string name)
		{
			for (Type t = owner.GetType(); t != null && t != typeof(NSObject); t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, Members);
				if (p != null && p.GetIndexParameters().Length == 0)
				{
					return p.GetValue(owner);
				}
				FieldInfo f = t.GetField(name, Members);
				if (f != null)
				{
					return f.GetValue(owner);
				}
			}
			return null;
		}

		/// <summary>Fills the outlets of the owner and of its root object (and the table columns its .xib gives), then awakes what the "nib" made, the root and the owner.</summary>
		public static void Load(NSObject owner, NSObject root, string nibName = null)
		{
			var made = FillOutlets(owner);
			AddTableColumns(owner, nibName);
			if (root != null && root != owner)
			{
				made.AddRange(FillOutlets(root));
			}
			// Custom views made for outlets get their own outlets too (two levels down at most).
			for (int level = 0, start = 0; level < 2; level++)
			{
				int end = made.Count;
				for (int i = start; i < end; i++)
				{
					made.AddRange(FillOutlets(made[i]));
				}
				start = end;
			}
			foreach (NSObject o in made.OfType<NSObject>())
			{
				o.AwakeFromNib();
			}
			if (root != null && root != owner)
			{
				root.AwakeFromNib();
			}
			owner.AwakeFromNib();
		}
	}
}

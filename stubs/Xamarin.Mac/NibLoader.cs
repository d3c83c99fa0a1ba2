// Stand-in for Xamarin.Mac's nib loading: the nibs are not here, so a window or view controller made from a nib name gets the class registered under that name (or the plain base class) and each [Outlet] a new instance of its declared type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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

		/// <summary>Fills the outlets of the owner and of its root object, then awakes what the "nib" made, the root and the owner.</summary>
		public static void Load(NSObject owner, NSObject root)
		{
			var made = FillOutlets(owner);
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

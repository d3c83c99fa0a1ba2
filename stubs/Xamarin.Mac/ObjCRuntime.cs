// Stand-in for Xamarin.Mac's ObjCRuntime namespace: there is no Objective-C runtime here, so registering assemblies only records them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ObjCRuntime
{
	public static class Runtime
	{
		private static readonly List<Assembly> _registered = new List<Assembly>();

		public static void RegisterAssembly(Assembly assembly)
		{
			lock (_registered)
			{
				if (assembly != null && !_registered.Contains(assembly))
				{
					_registered.Add(assembly);
				}
			}
		}
	}

	/// <summary>A selector name.</summary>
	public class Selector
	{
		public Selector(string name) { Name = name; }
		public string Name { get; private set; }
	}
}

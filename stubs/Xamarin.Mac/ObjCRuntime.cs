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

	/// <summary>Opens a native library through the host's dlopen; a missing library answers IntPtr.Zero.</summary>
	public static class Dlfcn
	{
		[System.Runtime.InteropServices.DllImport("libdl.so.2", EntryPoint = "dlopen")]
		private static extern IntPtr NativeDlopen(string path, int mode);

		public static IntPtr dlopen(string path, int mode)
		{
			try
			{
				// RTLD_LAZY when the caller gives no mode, as dlopen requires one of LAZY/NOW.
				return NativeDlopen(path, mode == 0 ? 1 : mode);
			}
			catch (DllNotFoundException)
			{
				return IntPtr.Zero;
			}
			catch (EntryPointNotFoundException)
			{
				return IntPtr.Zero;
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

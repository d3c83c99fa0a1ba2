// Stand-in for Xamarin.Mac's binding attributes (Foundation.Register/Export/Outlet/Action, ObjCRuntime): they only carry names here; nothing is bound to an Objective-C runtime.
using System;

namespace Foundation
{
	/// <summary>The Objective-C class name a managed class is known by (nib and delegate lookups use it).</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute() { }
		public RegisterAttribute(string name) { Name = name; }
		public RegisterAttribute(string name, bool isWrapper) { Name = name; IsWrapper = isWrapper; }
		public string Name { get; set; }
		public bool IsWrapper { get; set; }
	}

	/// <summary>The selector a member answers to.</summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute() { }
		public ExportAttribute(string selector) { Selector = selector; }
		public string Selector { get; set; }
	}

	/// <summary>A property or field a nib connects; the stand-in fills it with a new instance (see NibLoader).</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class OutletAttribute : ExportAttribute
	{
		public OutletAttribute() { }
		public OutletAttribute(string name) : base(name) { }
	}

	/// <summary>A method a nib's control sends its action to.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ActionAttribute : ExportAttribute
	{
		public ActionAttribute() { }
		public ActionAttribute(string selector) : base(selector) { }
	}
}

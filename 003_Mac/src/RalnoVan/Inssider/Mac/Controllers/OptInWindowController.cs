/*
 * Drives the opt-in window. When the nib loads, it gives the "Learn More..." button a styled
 * attributed title, falling back to a plain title and a logged error if that fails. It then binds
 * the agree, disagree and learn-more buttons to commands on the imported view model, and keeps
 * each binder so it can be disposed with the controller. The bindings use whatever ItsDataContext
 * holds when AwakeFromNib runs, so the import has to be satisfied before the nib loads.
 */
using System;

using Foundation;
using AppKit;

using System.ComponentModel.Composition;
using System.Collections.Generic;
using RalnoVan.Inssider.Mac.ViewModels;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Inssider.Mac.Services;

namespace RalnoVan.Inssider.Mac.Controllers
{
	/// <summary>
	/// Exported so the composition container can create the controller and satisfy its imports.
	/// </summary>
	[System.ComponentModel.Composition.Export]
	[Register ("OptInWindowController")]
	public class OptInWindowController : NSWindowController {
		[Outlet]
		NSButton agree { get; set; }

		[Outlet]
		NSButton disagree { get; set; }

		[Outlet]
		NSButton learnMore { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (agree != null) {
				agree.Dispose ();
				agree = null;
			}

			if (disagree != null) {
				disagree.Dispose ();
				disagree = null;
			}

			if (learnMore != null) {
				learnMore.Dispose ();
				learnMore = null;
			}
		}

		[Import]
		public OptInViewModel ItsDataContext { get; set; }
		
		/// <summary>
		/// Filled by SetupBindings and disposed in Dispose(true).
		/// </summary>
		IList<BinderBase> binders;
		#region Constructors

		// Called when created from unmanaged code
		public OptInWindowController (IntPtr handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Foundation.Export ("initWithCoder:")]
		public OptInWindowController (NSCoder coder) : base (coder)
		{
		}
		
		// Call to load from the XIB/NIB file
		public OptInWindowController () : base ("OptInWindow")
		{
		}
		
		// Shared initialization code
	 	public override void AwakeFromNib ()
		{
			// Any exception while building the attributed title falls back to the plain title
			// text, so the button is never left untitled.
			try
			{
				var attributedTitle = "Learn More...".ToAttributedString(
					NSColor.FromDeviceRgba(0.254f, 0.6f, 0.6f, 0.8f),
					".HelveticaNeueDeskInterface-Regular",
					12,
					NSTextAlignment.Right);
				this.learnMore.AttributedTitle = attributedTitle;
			}
			catch (Exception ex)
			{
				this.learnMore.Title = "Learn More...";
				Console.Error.WriteLine("OptInWindowController: Failed to add attributed title to learnMore button exception: {0}", ex.Message);
			}
			SetupBindings();
		}
		
		#endregion

		#region Bindings

		/// <summary>
		/// Each ButtonBinder links one button to the command whose property name is taken from a
		/// lambda, so renaming a command property keeps its binding in step.
		/// </summary>
		void SetupBindings ()
		{
			binders = new List<BinderBase>();
			var agreeButtonBinder = new ButtonBinder(this.agree, ItsDataContext);
			agreeButtonBinder.BindCommand(ItsDataContext.GetPropertyName(() => ItsDataContext.ItsAgreeCommand));
			binders.Add(agreeButtonBinder);
			var disagreeButtonBinder = new ButtonBinder(this.disagree, ItsDataContext);
			disagreeButtonBinder.BindCommand(ItsDataContext.GetPropertyName(() => ItsDataContext.ItsDisagreeCommand));
			binders.Add(disagreeButtonBinder);
			var learnMoreButtonBinder = new ButtonBinder(this.learnMore, ItsDataContext);
			learnMoreButtonBinder.BindCommand(ItsDataContext.GetPropertyName(() => ItsDataContext.ItsLearnMoreCommand));
			binders.Add(learnMoreButtonBinder);
		}

		/// <summary>
		/// The binders are released only on explicit disposal, before the base class releases the
		/// native object.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				foreach (var binder in binders)
				{
					binder.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#endregion

	}	
}

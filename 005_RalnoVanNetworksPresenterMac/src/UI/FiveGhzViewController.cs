/*
 * Binds the shared bottom network controller to the FiveGhzView nib and exposes that view with its
 * own type. Event wiring and redraws come from the base controller.
 */
using System;
using AppKit;
using Foundation;
using RalnoVan.Inssider.Interfaces;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;


namespace RalnoVan.NetworksPresenter.Mac.UI
{
	[Export]
	[Register ("FiveGhzViewController")]
	public class FiveGhzViewController : BottomNetworkViewController
	{
		#region Constructors

		public FiveGhzViewController (IntPtr handle) : base (handle)
		{
		}
		
		[Foundation.Export ("initWithCoder:")]
		public FiveGhzViewController (NSCoder coder) : base (coder)
		{
		}
		
		/// <summary>
		/// Only this constructor names the nib. The others rely on the handle or coder they are
		/// given.
		/// </summary>
		public FiveGhzViewController () : base ("FiveGhzView", NSBundle.MainBundle)
		{
		}

		#endregion

		public new FiveGhzView View
		{
			get { return (FiveGhzView)base.View; }
		}
	}
}

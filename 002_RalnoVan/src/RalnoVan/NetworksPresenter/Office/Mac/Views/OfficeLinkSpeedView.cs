/*
 * Defines a XIB-backed view and the controller that shows a link speed value in the region named
 * ConnectedLinkSpeadRegion. The controller hides both link-speed labels when the nib wakes, then,
 * once MEF has filled in its view model, refreshes on every property change of that model. With
 * BSSID grouping the labels stay hidden, otherwise they follow the model's show flag, and the
 * value text is rewritten on each refresh.
 */
using System;
using System.ComponentModel.Composition;
using Foundation;
using AppKit;
using RalnoVan.Inssider.Office.ViewModels;
using RalnoVan.Infrastructure.Mac.Prismac;

namespace RalnoVan.NetworksPresenter.Office.Mac.Views
{
	public partial class OfficeLinkSpeedView : NSView
	{
		#region Constructors

		// Called when created from unmanaged code
		public OfficeLinkSpeedView(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Foundation.Export("initWithCoder:")]
		public OfficeLinkSpeedView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		// Shared initialization code
		void Initialize()
		{
		}
	}

	#endregion

	[RegionViewController("ConnectedLinkSpeadRegion")]
	[System.ComponentModel.Composition.Export]
	[Register("OfficeLinkSpeedViewController")]
	public partial class OfficeLinkSpeedViewController : NSViewController, IPartImportsSatisfiedNotification
	{

		[Import]
		private OfficeGroupDetailsLinkSpeedViewModel itsViewModel;

		#region Constructors

		public OfficeLinkSpeedViewController () : base ("OfficeLinkSpeedView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		// Shared initialization code
		void Initialize()
		{
		}
		#endregion

		public override void AwakeFromNib()
		{
			SetLinkSpeedVisibility(false);
		}

		/// <summary>
		/// Subscribing here rather than in the constructor is needed because the imported view
		/// model is set only after construction.
		/// </summary>
		public void OnImportsSatisfied()
		{
			itsViewModel.PropertyChanged += OnViewModelPropertyChanged;
		}

		private void UpdateLinkSpeedView()
		{
			// The value label is updated below even when hidden, so it is current when it next
			// appears.
			if (itsViewModel.ItsSelectedGroupType == RalnoVan.WiFi.Enums.GroupType.BSSID)
			{
				SetLinkSpeedVisibility(false);
			}
			else
			{
				SetLinkSpeedVisibility(itsViewModel.ItsShowLinkSpeedFlag);
			}

			// Formats the speed as a plain number followed by Mbps, e.g. 300 becomes "300 Mbps".
			LinkSpeedValueLabel.StringValue = string.Format("{0} Mbps", itsViewModel.ItsLinkSpeed);
		}

		public void SetLinkSpeedVisibility(bool visible)
		{
			LinkSpeedValueLabel.Hidden = !visible;
			LinkSpeedLabel.Hidden = !visible;
		}

		#region Nib Controls
		[Foundation.Export("LinkSpeedValueLabel")] // avoid name mangling error
		[Outlet]
		private NSTextField LinkSpeedValueLabel { get; set; }

		[Foundation.Export("LinkSpeedLabel")] // avoid name mangling error
		[Outlet]
		private NSTextField LinkSpeedLabel { get; set; }

		void ReleaseDesignerOutlets()
		{
			if (LinkSpeedLabel != null)
			{
				LinkSpeedLabel.Dispose();
				LinkSpeedLabel = null;
			}

			if (LinkSpeedValueLabel != null)
			{
				LinkSpeedValueLabel.Dispose();
				LinkSpeedValueLabel = null;
			}
		}
		#endregion
		private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			UpdateLinkSpeedView();
		}
	}
}

/*
 * Drives the group details header. The label is tinted with the selected-group colour when the nib
 * wakes, and callers set its text through SetHeader. The close button's action raises
 * DetailsCloseClickedEvent for any subscribers.
 */
using System;
using AppKit;
using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Mac.Prismac;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;


namespace RalnoVan.NetworksPresenter.Mac.UI
{
	[Export]
	[RegionViewController("DetailsHeaderRegion")]
	[Register("GroupDetailsHeaderViewController")]
	public class GroupDetailsHeaderViewController : NSViewController
	{
		[Import]
		private InssiderColorFactory _themeInfo;

		/// <summary>
		/// Backing delegate for the explicit event accessors, so the raise method can check it for
		/// null directly.
		/// </summary>
		private EventHandler _detailsCloseClicked;
		private NSTextField _groupDetailsHeaderLabel;

		public event EventHandler DetailsCloseClickedEvent
		{
			add { _detailsCloseClicked += value; }
			remove { _detailsCloseClicked -= value; }
		}

		[Outlet]
		private NSTextField GroupDetailsHeaderLabel
		{
			get { return _groupDetailsHeaderLabel; }
			set { _groupDetailsHeaderLabel = value; }
		}


		#region Constructors

		public GroupDetailsHeaderViewController(IntPtr handle) : base(handle)
		{}

		[Foundation.Export("initWithCoder:")]
		public GroupDetailsHeaderViewController(NSCoder coder) : base(coder)
		{}

		#endregion

		public GroupDetailsHeaderViewController() : base("GroupDetailsHeaderView", NSBundle.MainBundle)
		{}

		public override void AwakeFromNib()
		{
			// Depends on the colour factory import being filled before the nib wakes.
			GroupDetailsHeaderLabel.TextColor = _themeInfo.GetSelectedGroupColor().ToNSColor();
		}

		public void SetHeader(string header)
		{
			GroupDetailsHeaderLabel.StringValue = header;
		}

		/// <summary>
		/// The nib binds this action by the selector closeDetails:, so the method name plays no
		/// part; the method only forwards to the raise method.
		/// </summary>
		[Action("closeDetails:")]
		private void SpecifyChannel(NSButton sender)
		{
			RaiseDetailsCloseClickedEvent();
		}

		protected virtual void RaiseDetailsCloseClickedEvent()
		{
			// With no subscribers the click does nothing.
			if (_detailsCloseClicked != null)
				_detailsCloseClicked(this, EventArgs.Empty);
		}

		private void ReleaseDesignerOutlets()
		{
			if (GroupDetailsHeaderLabel != null)
			{
				GroupDetailsHeaderLabel.Dispose();
				GroupDetailsHeaderLabel = null;
			}
		}
	}
}

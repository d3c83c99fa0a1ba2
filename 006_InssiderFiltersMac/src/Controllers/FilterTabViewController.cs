/*
 * Shows one filter tab as a title label and a remove button bound to a BaseFilterTab model. The
 * model comes in through the loading constructor. AwakeFromNib reads its title to size the view,
 * and the remove button and FlashSelectedTab act on that same model and view.
 */
using AppKit;
using Foundation;
using System;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Inssider.Models;
using CoreGraphics;

namespace Inssider.Filters.Mac.Controllers
{
	[Register("FilterTabViewController")]
	public class FilterTabViewController: NSViewController
	{
		#region Properties
		/// <summary>
		/// Set only by the BaseFilterTab constructor; AwakeFromNib and Close need it non-null.
		/// </summary>
		internal BaseFilterTab ItsTabModel
		{
			get;
			private set;
		}
		#endregion

		#region Constructors
		//Called when created from unmanaged code
		public FilterTabViewController(IntPtr handle) : base(handle)
		{}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public FilterTabViewController(NSCoder coder) : base(coder)
		{}
		

		// Call to load from the XIB/NIB file
		public FilterTabViewController(BaseFilterTab tabElement): base("FilterTabView", NSBundle.MainBundle)
		{
			ItsTabModel = tabElement;
		}
		#endregion

		public override void AwakeFromNib()
		{
			String titleText;
			NSAttributedString attrTitle;

			titleText = ItsTabModel.ItsTitle;
			SetupTitleLabelForTitle(titleText);

			titleText = "x";
			try {
				
				// If styling the title throws, the catch logs the message and falls back to a
				// plain "x" title.
				attrTitle = titleText.ToAttributedString(NSColor.DarkGray, ".HelveticaNeueDeskInterface-Regular", 11f, NSTextAlignment.Center);
				RemoveButton.AttributedTitle = attrTitle;
			} catch (Exception e) {
				Console.Error.WriteLine("FilterTabController: Exception while adding atttributed title {0}", e.Message);

				RemoveButton.Title = titleText;
			} 
		}

		private void SetupTitleLabelForTitle(String title)
		{
			TitleLabel.StringValue = ItsTabModel.ItsTitle;

			CGRect f = View.Frame;

			// Widens the view to fit the text plus the button: a 40-point title with the button
			// ending at 20 gives 40 + 20 + 12 = 72.
			View.Frame = new CGRect(
				f.X, f.Y,
				TitleLabel.AttributedStringValue.Size.Width + RemoveButton.Frame.GetMaxX() + 12,
				f.Height);

			TitleLabel.SizeToFit();
		}

		internal void FlashSelectedTab()
		{
			// Flashes the box between the two given RGB colors to mark this tab.
			FlashView.Flash(new CGColor(0.66f, 0.66f, 0.66f), new CGColor(0.24f, 0.7f, 0.44f));
		}

		[Outlet]
		private NSButton RemoveButton { get; set; }

		[Outlet]
		private NSBox FlashView { get; set; }

		[Outlet]
		private NSTextField TitleLabel { get; set; }

		[Action("Close:")]
		private void Close(NSObject sender)
		{
			ItsTabModel.Remove();
		}

		private void ReleaseDesignerOutlets()
		{
			if (RemoveButton != null)
			{
				RemoveButton.Dispose();
				RemoveButton = null;
			}

			if (TitleLabel != null)
			{
				TitleLabel.Dispose();
				TitleLabel = null;
			}

			if (FlashView != null)
			{
				FlashView.Dispose();
				FlashView = null;
			}
		}
	}
}

/*
 * Connects the four filter entry fields of the selectors nib to the imported view model. In
 * AwakeFromNib the controller becomes each field's delegate. For the MAC address field,
 * DoCommandBySelector records a Backspace or Delete before AppKit applies it, and
 * ControlTextDidChange then passes the text and cursor to the validator and writes back the
 * cleaned text and new cursor. Enter in any field triggers AddQueryEntered, which hands the text
 * to the matching view model method.
 */
using AppKit;
using Foundation;
using System;
using System.ComponentModel.Composition;

using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Services;

namespace Inssider.Filters.Mac.Controllers
{
	/// <summary>
	/// View controller for the filter selectors
	/// </summary>
	[RegionViewController("FilterSelectorsContentRegion"), System.ComponentModel.Composition.Export, Register("FilterSelectorsViewController")]
	public class FilterSelectorsViewController: NSViewController
	{
		/// <summary>
		/// Filled by MEF composition, not by a constructor; AddQueryEntered needs it set.
		/// </summary>
		[Import]
		private FilterSelectorsViewModel ViewModel;

		MacAddressValidator macValidator;

		#region Constructors

		// Called when created from unmanaged code
		public FilterSelectorsViewController(IntPtr handle)
			: base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Foundation.Export("initWithCoder:")]
		public FilterSelectorsViewController(NSCoder coder)
			: base(coder)
		{
			Initialize();
		}


		// Call to load from the XIB/NIB file
		public FilterSelectorsViewController()
			: base("FilterSelectorsView", NSBundle.MainBundle)
		{
			Initialize();
		}

		private void Initialize()
		{
			
		}
		#endregion

		public override void AwakeFromNib()
		{
			// All four fields report here, but only MacAddressField edits are acted on; the
			// validator must exist before any of them arrive.
			SsidField.WeakDelegate = this;
			MacAddressField.WeakDelegate = this;
			ChannelsField.WeakDelegate = this;
			SignalField.WeakDelegate = this;

			macValidator = new MacAddressValidator();
		}

		// MARK: - Add Filter text field delegate methods
		[Foundation.Export("control:textView:doCommandBySelector:")]
		public bool DoCommandBySelector(NSControl control, NSTextView textView, ObjCRuntime.Selector commandSelector)
		{
			if (control.Equals(MacAddressField))
			{
				switch( commandSelector.Name )
				{
				case "deleteBackward:":
					macValidator.ItsLastInvokedKey = RalnoVan.Infrastructure.Enums.Key.Backspace;
					break;
				case "deleteForward:":
					macValidator.ItsLastInvokedKey = RalnoVan.Infrastructure.Enums.Key.Delete;
					break;
				}
			}

			// Returning false leaves the command unhandled, so the text view still performs the
			// deletion itself.
			return false;
		}

		[Foundation.Export("controlTextDidChange:")]
		public void ControlTextDidChange(NSNotification notification)
		{
			NSTextField control = (NSTextField)notification.Object;

			if (!control.Equals(MacAddressField)){
				return;
			}

			// Detached while the field is rewritten so the updates below don't call back into this
			// handler; reattached on the last line.
			MacAddressField.WeakDelegate = null;

			nint cursorPos = control.CurrentEditor.SelectedRange.Location;

			string cleanedValue;
			// Validate gets the raw text and caret offset and returns where the caret belongs in
			// the cleaned text.
			nint newCursorPos = macValidator.Validate(control.StringValue, (int)cursorPos, out cleanedValue);
			MacAddressField.StringValue = cleanedValue;
			MacAddressField.CurrentEditor.SelectedRange = new Foundation.NSRange(
				newCursorPos, 
				0
			);

			// Replaces any recorded Backspace or Delete with Key.C, so the next change is not
			// treated as a deletion unless DoCommandBySelector records one again.
			macValidator.ItsLastInvokedKey = RalnoVan.Infrastructure.Enums.Key.C;

			MacAddressField.WeakDelegate = this;
		}

		[Outlet]
		private NSTextField ChannelsField { get; set; }

		[Outlet]
		private NSTextField MacAddressField { get; set; }

		[Outlet]
		private NSTextField SignalField { get; set; }

		[Outlet]
		private NSTextField SsidField { get; set; }

		[Action("queryEntered:")]
		private void AddQueryEntered(NSTextField sender)
		{
			if (sender.Equals(SsidField))
			{
				ViewModel.AddSsidFilter(SsidField.StringValue);
			}
			else if (sender.Equals(MacAddressField))
			{
				ViewModel.AddMacAddressFilter(MacAddressField.StringValue); 
			}
			else if (sender.Equals(ChannelsField))
			{
				ViewModel.AddChannelFilter(ChannelsField.StringValue);
			}
			else if (sender.Equals(SignalField))
			{
				ViewModel.AddSignalFilter(SignalField.StringValue);
			}

			// Runs for any sender, even one matching none of the four fields.
			sender.StringValue = string.Empty;
		}

		private void ReleaseDesignerOutlets()
		{
			if (ChannelsField != null)
			{
				ChannelsField.Dispose();
				ChannelsField = null;
			}

			if (MacAddressField != null)
			{
				MacAddressField.Dispose();
				MacAddressField = null;
			}

			if (SignalField != null)
			{
				SignalField.Dispose();
				SignalField = null;
			}

			if (SsidField != null)
			{
				SsidField.Dispose();
				SsidField = null;
			}
		}
	}
}

/*
 * Drives the macOS registration window. On each text edit it pushes the email, code and user name
 * into the imported view model and colours each field box from the view model's per-field entries.
 * Registering shows a spinner and a busy title, awaits the view model's result, closes the window
 * on success and shows any error message for eight seconds. Closing the window stops the
 * application's modal session and tells the view model. A separate sheet enables its deactivation
 * confirm button only after the user types a fixed word.
 */
using System;
using System.Threading.Tasks;

using System.ComponentModel.Composition;
using Foundation;
using RalnoVan.Infrastructure.Mac.Helpers;
using AppKit;
using CoreGraphics;
using RalnoVan.License.Mac.ViewModels;
using RalnoVan.License.Mac.Services;

namespace RalnoVan.License.Mac.Views
{
	[System.ComponentModel.Composition.Export]

	[Register("RegistrationWindowController")]
	public partial class RegistrationWindowController : NSWindowController
	{
		/// <summary>
		/// Fill for a field box whose view-model entry is non-null; it is set in AwakeFromNib, so
		/// it is null before the nib wakes.
		/// </summary>
		private NSColor _ErrorFieldColor;

		private NSColor _NormalFieldColor;
		

		/// <summary>
		/// Text the user must type exactly, case included, in the deactivation sheet before its
		/// confirm button is enabled.
		/// </summary>
		private const string Deactivate = "DEACTIVATE";

		/// <summary>
		/// Supplied by composition rather than the nib; every handler below reads it, so it must be
		/// composed before the window receives events.
		/// </summary>
		[Import]
		private RegistrationWindowViewModel _ViewModel;
		
		[Outlet]
		private NSImageView WindowLogo { get; set; }

		[Outlet]
		private NSButton RegisterButton { get; set; }

		[Outlet]
		private NSTextField EmailTextField { get; set; }

		[Outlet]
		private NSTextField RegistrationCodeTextField { get; set; }

		[Outlet]
		private NSButton DeactivateButton { get; set; }

		[Outlet]
		private NSButton DeactivateSheetConfirm { get; set; }

		[Outlet]
		private NSImageView RegisterProgressImage { get; set; }

		[Outlet]
		private NSTextField DeactivateSheetConfirmTextField { get; set; }

		[Outlet]
		private NSPanel DeactivateSheetWindow { get; set; }

		[Outlet]
		private NSBox EmailBox { get; set; }

		[Outlet]
		private NSTextField EmailTextFieldErrorField { get; set; }

		[Outlet]
		private NSBox RegistrationCodeBox { get; set; }

		[Outlet]
		private NSTextField RegistrationCodeErrorField { get; set; }

		[Outlet]
		private NSBox UserNameBox { get; set; }

		[Outlet]
		private NSTextField UserNameTextField { get; set; }

		[Outlet]
		private NSTextField RegistrationErrorMessageTextField { get; set; }

		[Outlet]
		private NSButton PrivacyPolicyButton { get; set; }

		[Outlet]
		private NSProgressIndicator RegisterProgressIndicator { get; set; }

		[Outlet]
		private NSButton RegisterSubmitButton { get; set; }

		// called when loaded from XIB
		public RegistrationWindowController(IntPtr handle) : base(handle)
		{
		}

		// called when loaded from XIB
		[Foundation.Export("initWithCoder:")]
		public RegistrationWindowController(NSCoder coder) : base(coder)
		{
		}

		// called for programmatic construction
		public RegistrationWindowController() : base("RegistrationWindow")
		{
		}

		/// <summary>
		/// Ends the modal session begun by RunModalForWindow so the blocked caller resumes, then
		/// lets the view model react. This runs on every close, including the one after a
		/// successful registration.
		/// </summary>
		[Foundation.Export("windowWillClose:")]
		public void WindowWillClose(NSNotification notification)
		{
		    NSApplication.SharedApplication.StopModal();
            _ViewModel.OnClose();
		}

		public override void AwakeFromNib()
		{
			// Dark red at 80% opacity marks a field with a problem; normal boxes get a clear fill
			// so their background shows through.
			_ErrorFieldColor = NSColor.FromDeviceRgba(0.67f, 0.00f, 0.00f, 0.8f);
			_NormalFieldColor = NSColor.Clear;
		}
		/// <summary>
		/// The register button is hidden when the view model reports overwrite enabled, and the
		/// deactivate button when it reports deactivation allowed.
		/// </summary>
		private void AdjustRegristrationPanelVisibility()
		{
			if (RegisterButton != null)
			{
				RegisterButton.Hidden = _ViewModel.IsOverwriteEnabled();
			}
			if (DeactivateButton != null)
			{
				DeactivateButton.Hidden = _ViewModel.IsDeactivateAllowed();
			}
		}

		public override void WindowDidLoad()
		{
			InitializeControls();
		}

		[Foundation.Export("controlTextDidChange:")]
		public void ControlTextDidChange(NSNotification notification)
		{
			// Assumes every delegate notification comes from a text field; any other sender would
			// throw on this cast.
			NSTextField textField = (NSTextField)notification.Object;


			// Edits in the deactivation sheet only gate its confirm button and never reach the
			// registration data.
			if (textField.Equals(DeactivateSheetConfirmTextField))
			{
				ToggleDeactivateFunction();
				return;
			}
			if (textField.Equals(RegistrationCodeErrorField))
			{
				ClearAppServerErrorMessage();
			}
			// All three fields are re-sent on each keystroke, so the view model holds the whole
			// current form before the highlight is recomputed from it.
			_ViewModel.UpdateRegistrationInfoPropertySet(EmailTextField.StringValue, RegistrationCodeTextField.StringValue, UserNameTextField.StringValue);
			HighlightIfNotPopulated();
		}

		private void HighlightIfNotPopulated()
		{
			// A non-null entry under a key gives that field's box the error colour, and a null
			// entry clears it. For example, an entry only under ItsUserEmailAddress colours the
			// email box and leaves the code and user name boxes clear.
			NSColor color = (_ViewModel.RegistrationInfoPropertySet["ItsProductKey"] != null) ? _ErrorFieldColor : _NormalFieldColor;
			RegistrationCodeBox.FillColor = color;


			color = (_ViewModel.RegistrationInfoPropertySet["ItsUserEmailAddress"] != null) ? _ErrorFieldColor : _NormalFieldColor;
			EmailBox.FillColor = color;


			color = (_ViewModel.RegistrationInfoPropertySet["ItsUserName"] != null) ? _ErrorFieldColor : _NormalFieldColor;
			UserNameBox.FillColor = color;
		}

		internal async void RegisterAsync()
		{
		    // Validation runs first; on failure the message is already shown and nothing is sent.
		    bool hasValues = LogRegistrationInfoErrors();

		    if (hasValues == false)
		    {
		        return;
		    }

		    RegisterProgressIndicator.StartAnimation(this);
				RegisterProgressIndicator.Hidden = false;

				// With the last message cleared, the next ClearErrorMessagesDelayed call hides the
				// error field, so an old message is not shown while the request runs.
				_ViewModel.LastRegistrationErrorMessage = String.Empty;

				ClearErrorMessagesDelayed();

				RegisterSubmitButton.Enabled = false;
				RegisterSubmitButton.Title = "Working";
				// The submit button stays disabled during the await, so a second submission cannot
				// start until a response returns.
				var response = await _ViewModel.RegisterLicense();

				RegisterSubmitButton.Title = "Register";
				RegisterSubmitButton.Enabled = true;
				RegisterProgressIndicator.StopAnimation(this);
				RegisterProgressIndicator.Hidden = true;

				if (response == RalnoVan.LicenseModule.Models.LicenseResponseEnum.Success)
				{
					// Closing raises WindowWillClose, which ends the modal session.
					Window.Close();
				}
				// Shows whatever message the view model set during registration; an empty message
				// leaves the field hidden.
				ClearErrorMessagesDelayed();
			
		}

		/// <summary>
		/// Copies the view model's last message into the error field and hides the field when the
		/// message is empty. Only for a non-empty message does it hide the field again eight
		/// seconds later.
		/// </summary>
		async void ClearErrorMessagesDelayed()
		{
			RegistrationErrorMessageTextField.StringValue = _ViewModel.LastRegistrationErrorMessage;

			bool isMsgEmpty = string.IsNullOrEmpty(_ViewModel.LastRegistrationErrorMessage);

			RegistrationErrorMessageTextField.Hidden = isMsgEmpty;

			if (!isMsgEmpty)
			{
				await Task.Delay(TimeSpan.FromSeconds(8));
				RegistrationErrorMessageTextField.Hidden = true;
			}
		}

		[Action("Deactivate:")]
		private void DeactivateActivated(NSObject sender)
        {
            // The confirm button starts disabled each time the sheet opens. Only
            // ToggleDeactivateFunction enables it, once the fixed word is typed.
            DeactivateSheetConfirm.Enabled = false;

            NSApplication.SharedApplication.BeginSheet(DeactivateSheetWindow, Window);
        }

		protected override void Dispose(bool disposing)
		{
			// Detaches Quit and OnRegisterButtonClick before base disposal; the null checks cover
			// outlets that were already released.
			if (RegisterButton != null) { RegisterButton.Activated -= Quit; }
			if (RegisterSubmitButton != null) { RegisterSubmitButton.Activated -= OnRegisterButtonClick; }
			base.Dispose(disposing);
		}

		void Quit(object sender, EventArgs e)
		{
			// Opens the privacy policy address held by the view model.
			RalnoVan.Infrastructure.Mac.Helpers.StringExtensions.Browse(_ViewModel.PrivacyPolicyUrl);
		}

		void ToggleDeactivateFunction()
		{
			// The comparison is ordinal and case-sensitive, so "deactivate" or "DEACTIVATE " with
			// a trailing space leaves confirmation disabled.
			DeactivateSheetConfirm.Enabled = (Deactivate.Equals(DeactivateSheetConfirmTextField.StringValue)) ? true : false;
		}

		bool LogRegistrationInfoErrors()
		{
			// An empty or whitespace-only result means every field passed. Otherwise the text is
			// stored and shown for eight seconds, and returning false stops registration.
			string errorMessage = RegistrationInfoErrorLogger.LogRegistrationInfoErrors(_ViewModel.RegistrationInfoPropertySet);

		    if (String.IsNullOrWhiteSpace(errorMessage))
		    {
		        return true;
		    }
		    _ViewModel.LastRegistrationErrorMessage = errorMessage;
		    ClearErrorMessagesDelayed();
		    return false;
		}

		private void FormatFields()
		{
		    try
		    {
                // Builds a centred, link-coloured 12-point title. If building or assigning it
                // throws, the error goes to standard error and a plain title is set instead.
                NSAttributedString boldTitle = RalnoVan.Infrastructure.Mac.Helpers.StringExtensions.ToAttributedString("Privacy Policy", NSColor.LinkColor, ".HelveticaNeueDeskInterface-Regular", 12.0f, NSTextAlignment.Center);

                PrivacyPolicyButton.AttributedTitle = boldTitle;
            }
		    catch (Exception ex)
		    {
                Console.Error.WriteLine("RegistrationWindowController: Exception while adding atttributed title to Privacy Policy {0}", ex.Message);
			    PrivacyPolicyButton.Title = "Privacy Policy";
            }
		}

		/// <summary>
		/// Disposes each nib outlet and nulls its property, skipping any that are already null, so
		/// a second call does nothing.
		/// </summary>
		void ReleaseDesignerOutlets()
		{
			if (PrivacyPolicyButton != null)
			{
				PrivacyPolicyButton.Dispose();
				PrivacyPolicyButton = null;
			}

			if (WindowLogo != null)
			{
				WindowLogo.Dispose();
				WindowLogo = null;
			}

			if (RegisterButton != null)
			{
				RegisterButton.Dispose();
				RegisterButton = null;
			}

			if (UserNameTextField != null)
			{
				UserNameTextField.Dispose();
				UserNameTextField = null;
			}

			if (EmailTextFieldErrorField != null)
			{
				EmailTextFieldErrorField.Dispose();
				EmailTextFieldErrorField = null;
			}

			if (DeactivateButton != null)
			{
				DeactivateButton.Dispose();
				DeactivateButton = null;
			}

			if (DeactivateSheetConfirm != null)
			{
				DeactivateSheetConfirm.Dispose();
				DeactivateSheetConfirm = null;
			}

			if (RegisterProgressImage != null)
			{
				RegisterProgressImage.Dispose();
				RegisterProgressImage = null;
			}

			if (DeactivateSheetConfirmTextField != null)
			{
				DeactivateSheetConfirmTextField.Dispose();
				DeactivateSheetConfirmTextField = null;
			}

			if (DeactivateSheetWindow != null)
			{
				DeactivateSheetWindow.Dispose();
				DeactivateSheetWindow = null;
			}

			if (EmailBox != null)
			{
				EmailBox.Dispose();
				EmailBox = null;
			}

			if (RegistrationCodeTextField != null)
			{
				RegistrationCodeTextField.Dispose();
				RegistrationCodeTextField = null;
			}

			if (RegistrationCodeBox != null)
			{
				RegistrationCodeBox.Dispose();
				RegistrationCodeBox = null;
			}

			if (RegistrationCodeErrorField != null)
			{
				RegistrationCodeErrorField.Dispose();
				RegistrationCodeErrorField = null;
			}

			if (UserNameBox != null)
			{
				UserNameBox.Dispose();
				UserNameBox = null;
			}

			if (EmailTextField != null)
			{
				EmailTextField.Dispose();
				EmailTextField = null;
			}

			if (RegistrationErrorMessageTextField != null)
			{
				RegistrationErrorMessageTextField.Dispose();
				RegistrationErrorMessageTextField = null;
			}

			if (RegisterProgressIndicator != null)
			{
				RegisterProgressIndicator.Dispose();
				RegisterProgressIndicator = null;
			}

			if (RegisterSubmitButton != null)
			{
				RegisterSubmitButton.Dispose();
				RegisterSubmitButton = null;
			}
		}
	}
}

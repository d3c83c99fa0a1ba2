using System;

namespace RalnoVan.License.Mac.Views
{
	/// <summary>
	/// The controls' set-up and the register button's handler.
	/// </summary>
	public partial class RegistrationWindowController
	{
		private void InitializeControls()
		{
			FormatFields();
			if (RegisterButton != null) { RegisterButton.Activated += Quit; }
			if (RegisterSubmitButton != null) { RegisterSubmitButton.Activated += OnRegisterButtonClick; }
			if (_ViewModel.p_ItsUserRegistrationInfo != null)
			{
				UserNameTextField.StringValue = _ViewModel.p_ItsUserName;
				EmailTextField.StringValue = _ViewModel.p_ItsUserEmail;
				RegistrationCodeTextField.StringValue = _ViewModel.p_ItsCachedKey;
			}
			_ViewModel.UpdateRegistrationInfoPropertySet(EmailTextField.StringValue, RegistrationCodeTextField.StringValue, UserNameTextField.StringValue);
			_ViewModel.LastRegistrationErrorMessage = _ViewModel.p_ItsMessageToDisplay;
			ClearErrorMessagesDelayed();
		}

		private void ClearAppServerErrorMessage()
		{
			_ViewModel.LastRegistrationErrorMessage = string.Empty;
			RegistrationErrorMessageTextField.Hidden = true;
		}

		private void OnRegisterButtonClick(object sender, EventArgs e)
		{
			RegisterAsync();
		}
	}
}

using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.InssiderPro.ViewModels
{
	/// <summary>
	/// The sign-in window's state. The AuthenticationBootstrapper sets the user the stored token gave and
	/// whether that user's trial has ended, after MEF has made the window; it grants nothing itself.
	/// </summary>
	[Export]
	public class AuthViewModel : NotificationObject
	{
		private User _itsAuthenticatedUser;
		private bool _itsTrialEndedFlag;

		public User ItsAuthenticatedUser
		{
			get { return _itsAuthenticatedUser; }
			set { SetProperty(ref _itsAuthenticatedUser, value); }
		}

		public bool ItsTrialEndedFlag
		{
			get { return _itsTrialEndedFlag; }
			set { SetProperty(ref _itsTrialEndedFlag, value); }
		}
	}
}

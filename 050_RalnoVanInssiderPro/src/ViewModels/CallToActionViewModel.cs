/*
 * Backs a call to action: a message, a link address, and whether the link is shown, with a command
 * that opens the link in the default browser. Setting the address or the show flag raises the
 * command's can-execute change, so bound controls re-check CanNavigateCta and are enabled only
 * while the link is shown and has an address. The event aggregator, settings accessor, token
 * repository and current user come in through MEF and are held by the model.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Utilities;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Windows.Services;

namespace RalnoVan.InssiderPro.ViewModels
{
	[Export(typeof(ICallToActionViewModel))]
	public class CallToActionViewModel : NotificationObject, ICallToActionViewModel
	{
		/// <summary>
		/// String.Format here only joins the two halves; arguments are not parsed again, so the {0}
		/// placeholder survives in the result.
		/// </summary>
		private readonly string _ctaAlreadyHasLabsMessage = String.Format("{0}{1}", "You already have {0} Labs, ",
			"Check out your trial status on our website");

		/// <summary>
		/// Joined the same way, so the result still holds both the {0} and {1} placeholders.
		/// </summary>
		private readonly string _ctaTrialFalseMessage = String.Format("{0}{1}",
			"The {0} Labs {1} has expired, but you will continue to have access to our pro features, ",
			"Check out your trial status on our website");

		private IEventAggregator _itsEventAggregator;
		private IAppSettingsAccessor _itsAppSettingsAccessor;
		private ITokenRepository _itsTokenRepository;
		private string _itsCtaMessage;
		private string _itsCtaUri;
		private bool _itsShowCtaUri;
		private User _itsCurrentUser;
		private DelegateCommand _itsNavigateCtaCommand;

		public DelegateCommand ItsNavigateCtaCommand { get; private set; }

		[ImportingConstructor]
		public CallToActionViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor,
			ITokenRepository tokenRepository, User currentUser)
		{
			_itsEventAggregator = eventAggregator;
			_itsAppSettingsAccessor = appSettingsAccessor;
			_itsTokenRepository = tokenRepository;
			_itsCurrentUser = currentUser;
			// The field keeps the command so the setters below can raise its can-execute change;
			// the public property exposes the same instance.
			ItsNavigateCtaCommand = _itsNavigateCtaCommand = new DelegateCommand(NavigateCta, CanNavigateCta);
		}

		public string ItsCtaMessage
		{
			get { return _itsCtaMessage; } set { _itsCtaMessage = value; NotifyPropertyChanged(); }
		}

		public string ItsCtaUri
		{
			// A new address can turn the command on or off, so its can-execute state is raised
			// after the change notice.
			get { return _itsCtaUri; } set { _itsCtaUri = value; NotifyPropertyChanged(); _itsNavigateCtaCommand.RaiseCanExecuteChanged(); }
		}

		public bool ItsShowCtaUri
		{
			get { return _itsShowCtaUri; } set { _itsShowCtaUri = value; NotifyPropertyChanged(); _itsNavigateCtaCommand.RaiseCanExecuteChanged(); }
		}

		/// <summary>
		/// The link can be followed only while it is shown and has an address.
		/// </summary>
		private bool CanNavigateCta()
		{
			return ItsShowCtaUri && !String.IsNullOrEmpty(ItsCtaUri);
		}

		/// <summary>
		/// Opens the call to action's address in the default browser.
		/// </summary>
		private void NavigateCta()
		{
			// The string StatusBarCTA is passed to the helper alongside the address.
			ProcessUtility.OpenInDefaultBrowser(ItsCtaUri, "StatusBarCTA");
		}
    }
}

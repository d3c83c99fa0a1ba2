/*
 * Holds the single toast on screen: its message, an optional link text and address, and whether
 * the link is shown. It subscribes to ToastEvent on the event aggregator when constructed, and
 * each event overwrites all four values. The dismiss command clears them; the navigate command
 * opens the link if it is shown and then dismisses. Unlike the call-to-action model, neither
 * command has a can-execute check, so navigate stays enabled and, with no link shown, only
 * dismisses.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Windows.Services;

namespace RalnoVan.InssiderPro.ViewModels
{
	[Export(typeof(IToastViewModel))]
	public class ToastViewModel : NotificationObject, IToastViewModel
	{
		/// <summary>
		/// Joined into one plain sentence at construction; unlike the call-to-action texts it holds
		/// no placeholders.
		/// </summary>
		private readonly string _toastAlreadyHasLabsMessage = String.Format("{0}{1}", "You already have ",
			"an InSSIDer Pro + Labs plan, Check out your trial status on our website");

		/// <summary>
		/// Also placeholder-free; the two parts are simply joined into one sentence.
		/// </summary>
		private readonly string _toastTrialFalseMessage = String.Format("{0}{1}",
			"Labs has expired, but you will continue to have access to our pro features, ",
			"Check out your trial status on our website");

		private string _itsToastMessage;
		private string _itsToastUri;
		private bool _itsShowToastUri;
		private string _itsToastCta;
		private IEventAggregator _itsEventAggregator;
		private IAppSettingsAccessor _itsAppSettingsAccessor;
		private User _itsCurrentUser;
		private ITokenRepository _itsTokenRepository;
		private DelegateCommand _itsDismissToastCommand;
		private DelegateCommand _itsNavigateCtaCommand;

		public string ItsToastMessage
		{
			get { return _itsToastMessage; } set { _itsToastMessage = value; NotifyPropertyChanged(); }
		}

		public string ItsToastUri
		{
			get { return _itsToastUri; } set { _itsToastUri = value; NotifyPropertyChanged(); }
		}

		public bool ItsShowToastUri
		{
			get { return _itsShowToastUri; } set { _itsShowToastUri = value; NotifyPropertyChanged(); }
		}

		public string ItsToastCta
		{
			get { return _itsToastCta; } set { _itsToastCta = value; NotifyPropertyChanged(); }
		}

		public DelegateCommand ItsDismissToastCommand { get; private set; }

		public DelegateCommand ItsNavigateCtaCommand { get; private set; }

		[ImportingConstructor]
		public ToastViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor, User currentUser,
			ITokenRepository tokenRepository)
		{
			_itsEventAggregator = eventAggregator;
			_itsAppSettingsAccessor = appSettingsAccessor;
			_itsCurrentUser = currentUser;
			_itsTokenRepository = tokenRepository;
			ItsDismissToastCommand = _itsDismissToastCommand = new DelegateCommand(DismissToast);
			ItsNavigateCtaCommand = _itsNavigateCtaCommand = new DelegateCommand(NavigateCta);
			// From here on every ToastEvent that is published reaches OnToast.
			_itsEventAggregator.GetEvent<ToastEvent>().Subscribe(OnToast);
		}

		/// <summary>
		/// Each toast replaces the one shown. Its link becomes the call to action only when it has both a
		/// text and an address; otherwise no link is shown.
		/// </summary>
		private void OnToast(NotificationEventArgs args)
		{
			// Both parts are required: a link text of Renew with an empty address gives false, so
			// the text and address are nulled and no link is shown.
			bool hasLink = !String.IsNullOrEmpty(args.ItsHyperlinkMessage) && !String.IsNullOrEmpty(args.ItsHyperlink);
			ItsToastMessage = args.ItsMessage;
			ItsToastCta = hasLink ? args.ItsHyperlinkMessage : null;
			ItsToastUri = hasLink ? args.ItsHyperlink : null;
			// Set after the text and address, so a listener reacting to this flag already sees the
			// new values.
			ItsShowToastUri = hasLink;
		}

		private void DismissToast()
		{
			// Nulling every value empties the toast, and the reset flag makes a later NavigateCta
			// do nothing but dismiss.
			ItsToastMessage = null;
			ItsToastCta = null;
			ItsToastUri = null;
			ItsShowToastUri = false;
		}

		/// <summary>
		/// Opens the toast's link in the default browser and dismisses the toast.
		/// </summary>
		private void NavigateCta()
		{
			// This guard stands in for a can-execute check: without a shown link nothing is
			// opened, but the toast is still dismissed.
			if (ItsShowToastUri)
			{
				ProcessUtility.OpenInDefaultBrowser(ItsToastUri, "ToastCTA");
			}
			DismissToast();
		}
	}
}

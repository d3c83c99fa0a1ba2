/*
 * Declares the status bar call-to-action view model, exported as ICallToActionViewModel: a message
 * and link, whether the link shows, a navigate command, and the settings, token repository, events
 * and user it draws on.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;

namespace RalnoVan.Monolith.Windows.ViewModels
{
	[Export(typeof(ICallToActionViewModel))]
	public class StatusBarCallToActionViewModel : NotificationObject, ICallToActionViewModel
	{
		/// <summary>
		/// Readonly defaults can only be assigned in a constructor or initializer.
		/// </summary>
		private readonly string _defaultCtaMessage;
		private readonly string _defaultCtaUri;
		private IEventAggregator _eventAggregator;
		private IAppSettingsAccessor _appSettingsAccessor;
		private ITokenRepository _tokenRepository;
		private string _ctaMessage;
		private string _ctaUri;
		private bool _showCtaUri;
		private User _user;
		private DelegateCommand _navigateCtaCommand;

		public DelegateCommand ItsNavigateCtaCommand { get; private set; }

		/// <summary>
		/// Auto-properties store apart from _ctaMessage, _ctaUri and _showCtaUri and raise no
		/// notification.
		/// </summary>
		public string ItsCtaMessage { get; set; }

		public string ItsCtaUri { get; set; }

		public bool ItsShowCtaUri { get; set; }
	}
}

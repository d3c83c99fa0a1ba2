/*
 * Backs the user-profile menu by showing the signed-in user's name, either their email or their
 * team, a profile image and a restart-as-administrator option. It also exposes commands that open
 * browser pages, sign out or restart elevated. The constructor seeds the display properties from
 * the injected user, then loads the image, builds the commands and subscribes to aggregator
 * events. Later image, view-type and team-change events update the same bindable properties
 * through their change-notifying setters. Signing out posts the stored token to a logout endpoint,
 * then clears it from the token repository and from the saved settings.
 */
namespace RalnoVan.Inssider.Windows.ViewModels
{
    using RalnoVan.Cloud.Events;
    using RalnoVan.Infrastructure;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Infrastructure.Helpers;
    using RalnoVan.Infrastructure.Interfaces;
    using RalnoVan.Infrastructure.Properties;
    using RalnoVan.Infrastructure.ViewModels;
    using RalnoVan.Inssider.Enums;
    using RalnoVan.Inssider.Events;
    using RalnoVan.Inssider.Windows.Events;
    using RalnoVan.Inssider.Windows.Helpers;
    using RalnoVan.Inssider.Windows.Interfaces;
    using RalnoVan.Inssider.Windows.Services;
    using RalnoVan.Provisioning.Models;
    using RalnoVan.Provisioning.Services;
    using RalnoVan.Provisioning.Windows.Services;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;

    [Export,]
    public class UserProfileViewModel : NotificationObject
    {
        public const string MANAGE_ACCOUNT_URL = "https://links.example/manage";
        public const string VIEW_SNAPSHOTS_URL = "https://portal.example/snapshots/sites";
        public const string AUTH_LOGOUT_URL = "https://portal.example/api/auth/logout";
        /// <summary>
        /// A team with exactly this name (case-sensitive) is treated as no team, so the email is
        /// shown instead of a team name.
        /// </summary>
        private const string SOLO = "solo";
        /// <summary>
        /// Passed with each browser-opening call to tag which menu opened the page.
        /// </summary>
        private const string USER_PROFILE_MENU_SOURCE = "UserProfileMenu";

        /// <summary>
        /// Both lazy imports are read only in signOut, so the services behind them are not created
        /// until a sign-out happens.
        /// </summary>
        [Import,]
        private Lazy<IProxyConfigurationService> _itsProxyConfigurationServiceLazy;

        [Import,]
        private Lazy<IAppSettingsAccessor> _itsAppSettingsAccessorLazy;

        private readonly IEventAggregator itsEventAggregator;
        private readonly ITokenRepository itsTokenRepository;
        private readonly IAdministratorService itsAdministratorService;

        private BitmapSource itsUserImage;
        private string itsUserName;
        private string itsUserEmail;
        private bool itsShowImageFlag;
        private bool itsShowRestartAsAdminFlag;
        private bool itsEnableRestartAsAdminFlag;
        private string itsSelectedTeamName;
        private bool itsShowUserEmailFlag;
        private bool itsShowUserProfileFlag;

        private DelegateCommand itsManageAccountCommand;
        private DelegateCommand itsViewSnapshotsCommand;
        private DelegateCommand itsSignOutCommand;
        private DelegateCommand itsRestartAsAdminCommand;

        public string ItsUserName
        {
            get { return this.itsUserName; }
            set
            {
                // Notification is raised only on a real change, so assigning the same value again
                // causes no UI refresh; every bindable property below follows this pattern.
                if (value != this.itsUserName)
                {
                    this.itsUserName = value;
                    this.RaisePropertyChanged(() => this.ItsUserName);
                }                 
            }
        }

        public string ItsSelectedTeamName
        {
            get { return this.itsSelectedTeamName; }
            set
            {
                if (value != this.itsSelectedTeamName)
                {
                    this.itsSelectedTeamName = value;
                    this.RaisePropertyChanged(() => this.ItsSelectedTeamName);
                }
            }
        }

        public string ItsUserEmail
        {
            get { return this.itsUserEmail; }
            set
            {
                if (value != this.itsUserEmail)
                {
                    this.itsUserEmail = value;
                    this.RaisePropertyChanged(() => this.ItsUserEmail);
                } 
            }
        }

        public bool ItsShowUserEmailFlag
        {
            get { return this.itsShowUserEmailFlag; }
            set
            {
                if (value != this.itsShowUserEmailFlag)
                {
                    this.itsShowUserEmailFlag = value;
                    this.RaisePropertyChanged(() => this.ItsShowUserEmailFlag);
                }
            }
        }

        public BitmapSource ItsImage
        {
            get { return this.itsUserImage; }
            set
            {
                if (value != this.itsUserImage)
                {
                    this.itsUserImage = value;
                    this.RaisePropertyChanged(() => this.ItsImage);
                } 
            }
        }

        public bool ItsShowImageFlag
        {
            get { return this.itsShowImageFlag; }
            set
            {
                if (value != this.itsShowImageFlag)
                {
                    this.itsShowImageFlag = value;
                    this.RaisePropertyChanged(() => this.ItsShowImageFlag);
                }
            }
        }

        public bool ItsEnableRestartAsAdminFlag
        {
            get { return this.itsEnableRestartAsAdminFlag; }
            set
            {
                if (value != this.itsEnableRestartAsAdminFlag)
                {
                    this.itsEnableRestartAsAdminFlag = value;
                    this.RaisePropertyChanged(() => this.ItsEnableRestartAsAdminFlag);
                }
            }
        }

        public bool ItsShowRestartAsAdminFlag
        {
            get { return itsShowRestartAsAdminFlag; }
            set
            {
                if (value != this.itsShowRestartAsAdminFlag)
                {
                    this.itsShowRestartAsAdminFlag = value;
                    this.RaisePropertyChanged(() => this.ItsShowRestartAsAdminFlag);
                }
            }
        }

        public bool ItsShowUserProfileFlag
        {
            get { return this.itsShowUserProfileFlag; }
            set
            {
                if (value != this.itsShowUserProfileFlag)
                {
                    this.itsShowUserProfileFlag = value;
                    this.RaisePropertyChanged(() => this.ItsShowUserProfileFlag);
                }
            }
        }

        /// <summary>
        /// The command setters raise no change notification, so the commands must exist before the
        /// view binds to them; setupCommands assigns all four during construction.
        /// </summary>
        public DelegateCommand ItsManageAccountCommand
        {
            get { return this.itsManageAccountCommand; }
            private set { this.itsManageAccountCommand = value; }
        }

        public DelegateCommand ItsViewSnapshotsCommand
        {
            get { return this.itsViewSnapshotsCommand; }
            private set { this.itsViewSnapshotsCommand = value; }
        }

        public DelegateCommand ItsSignOutCommand
        {
            get { return this.itsSignOutCommand; }
            private set { this.itsSignOutCommand = value; }
        }

        public DelegateCommand ItsRestartAsAdminCommand
        {
            get { return this.itsRestartAsAdminCommand; }
            private set { this.itsRestartAsAdminCommand = value; }
        }

        [ImportingConstructor,]
        public UserProfileViewModel(
            IEventAggregator eventAggregator,
            User user,
            ITokenRepository tokenRepository,
            IAdministratorService administratorService)
        {
            this.itsEventAggregator = eventAggregator;

            this.itsTokenRepository = tokenRepository;

            this.itsAdministratorService = administratorService;

            // The email must be set before updateImage runs, because the image lookup reads
            // ItsUserEmail.
            this.ItsUserEmail = user.Email;
            this.ItsUserName = user.FullName;
            // The restart option is visible only to super users and enabled only when the process
            // is not already elevated.
            this.ItsShowRestartAsAdminFlag = user.IsSuperUser;
            this.ItsEnableRestartAsAdminFlag = !this.itsAdministratorService.IsRunningAsAdministrator();

            this.ItsShowUserEmailFlag = true;

            // For example, a team named "Field Ops" shows that name and hides the email, while a
            // null team or one named "solo" leaves the team name null and the email shown.
            if (user.Team != null && !SOLO.Equals(user.Team.Name))
            {
                this.ItsSelectedTeamName = user.Team.Name;
                this.ItsShowUserEmailFlag = false;
            }

            this.ItsShowUserProfileFlag = true;

            // The image is loaded before the subscriptions exist, so an image event raised during
            // construction would not reach this instance.
            this.updateImage();
            this.setupCommands();
            this.setupEventTriggers();
        }

        private void setupCommands()
        {
            this.ItsManageAccountCommand = new DelegateCommand(() => this.manageAccount());
            this.ItsViewSnapshotsCommand = new DelegateCommand(() => this.viewSnapshots());
            this.ItsSignOutCommand = new DelegateCommand(() => this.signOut());
            this.ItsRestartAsAdminCommand = new DelegateCommand(() => this.restartAsAdmin());
        }

        private void setupEventTriggers()
        {
            // Resolves to the overload that takes an email, which stores the new address and then
            // reloads the image.
            this.itsEventAggregator.GetEvent<NewUserProfileImageEvent>()
                                   .Subscribe(this.updateImage);
            this.itsEventAggregator.GetEvent<ViewTypeSelectedEvent>()
                                   .Subscribe(args => this.updateVisibility(args.ItsViewType));
            this.itsEventAggregator.GetEvent<SessionTeamChangedEvent>()
                                   .Subscribe(this.updateTeamName);
        }

        private void updateImage(string email)
        {
            // The email is stored first because the parameterless overload looks the image up by
            // ItsUserEmail; the new address is also shown in the menu.
            this.ItsUserEmail = email;
            this.updateImage();
        }

        private void updateImage()
        {
            string gravatarImageFilePath = GravatarRetrievalService.GetImageFilePathFromEmail(this.ItsUserEmail);

            // With no file path, the current image and flag are kept as they are.
            if (string.IsNullOrEmpty(gravatarImageFilePath))
            {
                return;
            }

            BitmapSource image;

            // A decode failure is swallowed, which leaves the previous image and flag unchanged
            // instead of breaking the menu.
            try
            {
                image = BitmapDecoderHelper.LoadImageFromFile(gravatarImageFilePath);
            }
            catch (Exception)
            {
                return;
            }

            this.ItsImage = image;
            // This is the only place the flag is written, so once an image loads it stays visible.
            this.ItsShowImageFlag = true;
        }

        private void manageAccount()
        {
            ProcessUtility.OpenInDefaultBrowser(MANAGE_ACCOUNT_URL, USER_PROFILE_MENU_SOURCE);
        }

        private void viewSnapshots()
        {
            ProcessUtility.OpenInDefaultBrowser(VIEW_SNAPSHOTS_URL, USER_PROFILE_MENU_SOURCE);
        }

        /// <summary>
        /// Posts the current token as a form field and returns the raw response without checking
        /// its status code. With a null proxy, the handler keeps its default proxy settings.
        /// </summary>
        [NotNull,]
        public virtual async Task<HttpResponseMessage> SignOutAsync([CanBeNull,] IWebProxy proxy)
        {
            var httpClientHandler = new HttpClientHandler();

            if (proxy != null)
            {
                httpClientHandler.Proxy = proxy;
                httpClientHandler.UseProxy = true;
            }

            // Disposing the HttpClient also disposes the handler it was built with, but the
            // returned response is left for the caller to dispose.
            using (var httpClient = new HttpClient(httpClientHandler))
            {
                // A one-minute cap, so a hung logout endpoint ends in a timeout rather than
                // waiting indefinitely.
                httpClient.Timeout = TimeSpan.FromMinutes(1d);

                var request = new HttpRequestMessage(HttpMethod.Post, AUTH_LOGOUT_URL);

                request.Content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("token", this.itsTokenRepository.ItsToken),
                });

                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

                var response = await httpClient.SendAsync(request);

                return response;
            }
        }

        private void signOut()
        {
            // An async method runs synchronously up to its first await, so the token is copied
            // into the form content before ClearToken runs on the next line. The returned task is
            // not awaited, so the request finishes in the background, and its result or failure is
            // never observed here.
            this.SignOutAsync(this._itsProxyConfigurationServiceLazy.Value.ItsProxy);
            this.itsTokenRepository.ClearToken();
            // Saving an empty string also clears the persisted token, so it is not restored on the
            // next start.
            this._itsAppSettingsAccessorLazy.Value.SaveTokenInSettings(string.Empty);
        }

        private void restartAsAdmin()
        {
            this.itsAdministratorService.RestartAsAdmin();
        }

        private void updateVisibility(ViewType viewType)
        {
            // Only the Legacy view hides the profile; any other view type shows it again.
            this.ItsShowUserProfileFlag = viewType != ViewType.Legacy;
        }

        private void updateTeamName(string teamName)
        {
            // Mirrors the constructor's rule: "solo" clears the team name and shows the email,
            // while any other value, including null, is shown as the team name with the email
            // hidden.
            if (SOLO.Equals(teamName))
            {
                this.ItsSelectedTeamName = null;
                this.ItsShowUserEmailFlag = true;
            }
            else
            {
                this.ItsSelectedTeamName = teamName;
                this.ItsShowUserEmailFlag = false;
            }
        }
    }
}

/*
 * Exposes the application version and the progress of a self-update as bindable properties for a
 * view. The constructor formats the current version, builds a command that asks for a restart,
 * records whether the process runs as administrator, and subscribes to four update events. Those
 * handlers share one message, two flags and a progress value. The sequence is: an updating event
 * sets the busy flag and message, progress events move the progress value, and then either success
 * sets the updated flag and a restart prompt, or failure clears the busy flag, shows a toast and
 * zeroes progress.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Windows.Interfaces;
using System.Windows.Input;
using System.Reflection;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;

namespace RalnoVan.Inssider.Windows.ViewModels
{
	/// <summary>
	/// This provides a simple view model to which the view can bind.
	/// </summary>
	[Export]
	public class VersionViewModel : NotificationObject
	{
		private IEventAggregator ItsEventAggregator;
		private readonly ILocalizer ItsLocalizer;
		private ApplicationInformationBase ItsApplicationInformation;
        /// <summary>
        /// Holds the status text. The updating handler writes an "Installing" message and the
        /// success handler overwrites it with the restart prompt.
        /// </summary>
        private string _ItsUpdatedVersion = String.Empty;
        public string ItsUpdatedVersion
        {
            get { return _ItsUpdatedVersion; }
            set
            {
                _ItsUpdatedVersion = value;
                RaisePropertyChanged(() => ItsUpdatedVersion);
            }
        }
        /// <summary>
        /// Set true only by the success handler. Nothing in this class resets it, so it stays true
        /// after one completed update.
        /// </summary>
        private bool _ItsHasUpdatedFlag = false;
        public bool ItsHasUpdatedFlag
        {
            get { return _ItsHasUpdatedFlag; }
            set
            {
                _ItsHasUpdatedFlag = value;
                RaisePropertyChanged(() => ItsHasUpdatedFlag);
            }
        }
        private bool _ItsIsUpdatingFlag = false;
        public bool ItsIsUpdatingFlag
        {
            get { return _ItsIsUpdatingFlag; }
            set
            {
                // Repeated writes of the same value raise no PropertyChanged.
                if (value == _ItsIsUpdatingFlag) return;

                _ItsIsUpdatingFlag = value;
                RaisePropertyChanged(() => ItsIsUpdatingFlag);
            }
        }
        private int _ItsProgress;
        public int ItsProgress
        {
            get { return _ItsProgress; }
            set
            {
                // Progress events that repeat the current value cause no notification. Only a
                // failure resets the value to 0; success leaves it at its last value.
                if (value == _ItsProgress) return;

                _ItsProgress = value;
                RaisePropertyChanged(() => ItsProgress);
            }
        }
        private bool _ItsIsInAdminModeFlag = false;
        public bool ItsIsInAdminModeFlag
        {
            get { return _ItsIsInAdminModeFlag; }
            set
            {
                // No change notification is raised, so the value is meant to be set once in the
                // constructor.
                _ItsIsInAdminModeFlag = value;
            }
        }
        private string _ItsCurrentVersion = String.Empty;
        public string ItsCurrentVersion
        {
            get { return _ItsCurrentVersion; }
            set
            {
                _ItsCurrentVersion = value;
                RaisePropertyChanged(() => ItsCurrentVersion);
            }
        }
		private ICommand _ItsRestartAppCommand;
		public ICommand ItsRestartAppCommand
		{
			get { return _ItsRestartAppCommand; }
			set
			{
				// Assigned once in SetupRestartApplicationCommand, and raises no change
				// notification.
				_ItsRestartAppCommand = value;
			}
		}

		[ImportingConstructor]
        public VersionViewModel(ApplicationInformationBase applicationInformation, IEventAggregator eventAggregator, ILocalizer localizer, IAdministratorService administratorService)
		{
            ItsApplicationInformation = applicationInformation;
            ItsEventAggregator = eventAggregator;
			ItsLocalizer = localizer;

            SetupRestartApplicationCommand();
            ItsIsInAdminModeFlag = administratorService.IsRunningAsAdministrator();
            SetupListeners();
		}

		private void SetupRestartApplicationCommand()
		{
            // Get assembly version info
            Version assemblyVersion = ItsApplicationInformation.AppVersion;

			// The command does not restart anything itself. It publishes RestartAppEvent with
			// true, and the restart is left to that event's subscribers.
			ItsRestartAppCommand = new RelayCommand(delegate {
                ItsEventAggregator.GetEvent<RestartAppEvent>().Publish(true);
 			} );

            // Set ItsCurrentVersion
            ItsCurrentVersion = $"{assemblyVersion.Major}.{assemblyVersion.Minor}.{assemblyVersion.Build}";
        }
		
        private void SetupListeners()
        {
            ItsEventAggregator.GetEvent<UpdatedVersionEvent>().Subscribe(delegate (string version)
            {
                ItsIsUpdatingFlag = false;
                ItsHasUpdatedFlag = true;
                // For a received version "4.0.1" the text becomes "Version 4.0.1 has been
                // installed. Restart now."
                ItsUpdatedVersion = $"Version {version} has been installed. Restart now.";
            });
            ItsEventAggregator.GetEvent<UpdateFailedEvent>().Subscribe(UpdateFailed);
            ItsEventAggregator.GetEvent<UpdatingVersionEvent>().Subscribe(UpdatingVersion);
            ItsEventAggregator.GetEvent<UpdatingVersionProgressEvent>().Subscribe(UpdateProgress);
        }

        private void UpdatingVersion(string newVersion)
        {
            ItsIsUpdatingFlag = true;
            ItsUpdatedVersion = $"Installing version {newVersion}...";
        }

        private void UpdateProgress(int progress)
        {
            ItsProgress = progress;
        }

        private void UpdateFailed(string errorStatus)
        {
            ItsIsUpdatingFlag = false;
            // The error text appears on a second line of the toast, below "Update Failed...".
            ItsEventAggregator.GetEvent<ToastEvent>().Publish(new NotificationEventArgs($"Update Failed...\n{errorStatus}"));
            // Zeroing progress means a later attempt starts from an empty progress value, not the
            // failed attempt's last value.
            ItsProgress = 0;
        }

    }
}

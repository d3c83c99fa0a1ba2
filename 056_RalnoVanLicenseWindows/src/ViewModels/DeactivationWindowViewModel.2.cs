using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.ViewModels
{   /// <summary>
    /// Provides a view model for the <see cref="DeactivationWindow"/>
    /// </summary>
    [Export]
    public class DeactivationWindowViewModel : NotificationObject
    {
        /// <summary>
        /// The word the user must type to confirm deactivation. It is internal so the views in this
        /// assembly can compare against it. The confirmation TextBox updates
        /// ItsUserDeactivateConfirmation on every keystroke.
        /// </summary>
        internal const string DeactivationKeyword = "DEACTIVATE";
        private readonly IEventAggregator _internalEventAggregator;
        private readonly ILicenseService _licenseService;
        private readonly IRegistryIO _itsRegIO;
        /// <summary>
        /// The application and product names are readonly, so they are fixed once the view model is
        /// constructed.
        /// </summary>
        private readonly string _itsApplicationName;
        private readonly string _itsProductName;
        private bool _continueButtonEnabledFlag;
        private bool _deactivationCompletedFlag;
        private bool _allowDeactivationFlag;
        /// <summary>
        /// Nullable, so an unknown state stays distinct from true and false. It is protected so
        /// derived classes can set it.
        /// </summary>
        protected bool? _isRunningAsAdministratorFlag;
        private ApplicationRegistrationInfo _itsApplicationRegistrationInfo;
        private ICommand _itsContinueCommand;

        /// <summary>
        /// Common reference to store information between registration and possible deactivation requests
        /// </summary>
        public ApplicationRegistrationInfo ItsApplicationRegistrationInfo { get; set; }

        /// <summary>
        /// Gets/sets the ICommand for continuing the operation. This will either be a press-again-to-quit command
        /// or a press-to-deactivate command depending on context.
        /// </summary>
        public ICommand ItsContinueCommand { get; set; }

        /// <summary>
        /// Gets/sets a bool indicating whether the continue button is enabled
        /// </summary>
        public bool ItsContinueButtonEnabledFlag { get; set; }

        /// <summary>
        /// Gets/sets the user's typed confirmation of deactivation, if necessary
        /// </summary>
        public string ItsUserDeactivateConfirmation { get; set; }

        /// <summary>
        /// Gets/sets a bool indicating whether the user has completed the deactivation request.
        /// Used to trigger the window to close.
        /// </summary>
        public bool ItsDeactivationCompletedFlag { get; set; }

        /// <summary>
        /// Gets/sets a bool indicating whether deactivation is allowed for the current registration
        /// </summary>
        public bool ItsAllowDeactivationFlag { get; set; }
        private string _registrationResult;
    }
}

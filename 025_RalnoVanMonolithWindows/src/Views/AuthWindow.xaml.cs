/*
 * The code-behind of the sign-in window, exported to MEF as AuthWindow and implementing
 * ICustomShell. It keeps flags for dragging, password display, control setup, the login view,
 * loading and missing credentials, and a ProxyPass dependency property whose default is an empty
 * string.
 */
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using RalnoVan.Monolith.Windows.Services;
using RalnoVan.Monolith.Windows.Views;
using RestSharp;
using System;
using System.ComponentModel.Composition;
using System.Management;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using System.Windows.Threading;
using Uri = System.Uri;
using Magpie.Contracts.UserAccount.Response;
using Magpie.Common.Exception;
using RalnoVan.Tonic.Common.Utilities;
using RalnoVan.License.Windows.Services;
using System.Security.Policy;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.UnilyticsLogger.Enums;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using License = RalnoVan.LicenseModule.Models.License;

namespace RalnoVan.Monolith.Windows.Views {
    /// <summary>
    /// Interaction logic for AuthWindow.xaml
    /// </summary>
    [Export(typeof(AuthWindow))]
    public partial class AuthWindow : Window, ICustomShell {
        private const string ARROW_GESTURE = "\uE922";
        private const string KEYBOARD = "\uE921";
        /// <summary>
        /// Plain fields, not dependency properties, so changing them does not update any binding.
        /// </summary>
        private bool isDragMove;
        private bool isShowingPassword;
        private bool areControlsInitialized;
        private bool isShowingLogin;
        private bool isLoading;
        private bool isCredentialMissing;

        /// <summary>
        /// Registered under the name ProxyPass with AuthWindow as its owner. WPF bindings and
        /// styles read and write through GetValue and SetValue directly, so logic added to the CLR
        /// wrapper below would be skipped for them.
        /// </summary>
        public static readonly DependencyProperty ProxyPassProperty 
            = DependencyProperty.Register("ProxyPass", typeof(string), typeof(AuthWindow),  new PropertyMetadata(String.Empty));
        public string ProxyPass {
            get { return (string)GetValue(ProxyPassProperty); }
            set { SetValue(ProxyPassProperty, value); }
        }
    }
}

/*
 * Runs a login window. When Log In is pressed, the typed username and a SecureString copy of the
 * password go to the imported authentication service. A successful result is then passed to
 * PlusProductSelector.ToPlusUser to pick a product. SelectedProduct and CurrentUser are set, and
 * the window closes, only when both steps succeed; any failure shows a message in the error label
 * and re-enables the button. Four other buttons each pass a fixed string to Browse. All handlers
 * are attached in AwakeFromNib, so they work only after the nib has loaded.
 */
#region Using directives

using System;

using AppKit;
using Foundation;
using System.Security;
using System.ComponentModel.Composition;
using RalnoVan.Provisioning.Services;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Provisioning.Models;

#endregion

namespace RalnoVan.InssiderPlus.Mac.Controllers
{
    [System.ComponentModel.Composition.Export]
    [Register("AuthWindowController")]
    public class AuthWindowController : NSWindowController
    {
        /// <summary>
        /// Filled in by MEF composition, not by any constructor here; FinishAuthentication
        /// dereferences it, so the controller must be composed before a login is attempted.
        /// </summary>
        [Import]
        private AuthenticationService<User> _authService;

        /// <summary>
        /// Set together with CurrentUser only after an authorized login; both stay null after any
        /// failure, so a caller can test either one once the window closes.
        /// </summary>
        internal AuthenticatedUser SelectedProduct { get; private set; }
        internal User CurrentUser { get; private set; }

        public AuthWindowController(IntPtr handle) : base(handle)
        {
        }

        [Foundation.Export("initWithCoder:")]
        public AuthWindowController(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// Loads the window from the nib named AuthWindow.
        /// </summary>
        public AuthWindowController() : base("AuthWindow")
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            // Giving the button carriage return as its key equivalent lets the Return key trigger
            // a login.
            LogInButton.KeyEquivalent = "\r";
            LogInButton.Cell.BackgroundColor =
                Infrastructure.Drawing.Color.FromArgb(255, 0, 70, 134).ToNSColor();
            // The label stays hidden until a failed attempt fills it with text.
            LoginErrorLabel.Hidden = true;

            LogInButton.Activated += async (sender, e) => {
                // Disabling the button blocks a second login while the first is still awaited. It
                // is re-enabled only on failure, because success closes the window.
                LogInButton.Enabled = false;
                LogInButton.Title = "Verifying...";

                var username = UsernameTextBox.StringValue;
                var password = new SecureString();
                var chars = PasswordTextBox.StringValue;

                // Copies the password into the SecureString one character at a time. An empty
                // field yields an empty SecureString, which is still sent to the service.
                for (var i = 0; i < chars.Length; i++)
                {
                    password.AppendChar(chars[i]);
                }

                var authenticated = await FinishAuthentication(username, password);

                if (!authenticated)
                {
                    LogInButton.Title = "Log In";
                    LogInButton.Enabled = true;
                }
                else
                {
                    Close();
                }
            };

            NewAccountButton.Activated += (sender, e) => {
                "https://links.example/need-inssider-account".Browse();
            };

            ForgotPasswordButton.Activated += (sender, e) => {
                "https://links.example/inssider-forgot-password".Browse();
            };

            TermsOfService.Activated += (sender, e) => {
                "https://links.example/subscription-terms-of-service".Browse();
            };

            AnonymizerPolicy.Activated += (sender, e) => {
                "https://links.example/inssider-anonymous-policy".Browse();
            };
        }

        private async System.Threading.Tasks.Task<bool> FinishAuthentication(String username, SecureString password)
        {
            var user = await _authService.Authenticate(username, password, null);

            // A result not flagged as authenticated falls through to the error path, where the
            // service's network flag picks which of two messages is shown.
            if (user.ItsAuthenticatedFlag)
            {
                return ProcessAuth(user);
            }

            LoginErrorLabel.StringValue = (_authService.ItsNetworkConnectionErrorFlag)
                ? "The network is unreachable. Please check your connection and/or proxy settings."
                : "Sorry, we couldn't verify your credentials. Please try again.";
            LoginErrorLabel.Hidden = false;
            return false;
        }

        private bool ProcessAuth(User user)
        {
            // A null product means the credentials were accepted but no matching product was
            // found. This is reported as its own error, and the two properties are left unchanged.
            var product = PlusProductSelector.ToPlusUser(user);

            if (null != product)
            {
                SelectedProduct = product;
                CurrentUser = user;
                return true;
            }

            LoginErrorLabel.StringValue = "Sorry, you are not authorized to run this product.";
            LoginErrorLabel.Hidden = false;
            return false;
        }

        //strongly typed window accessor
        public new AuthWindow Window
        {
            // The cast throws InvalidCastException if the loaded window is not an AuthWindow.
            get { return (AuthWindow)base.Window; }
        }

        [Outlet]
        private NSButton NewAccountButton { get; set; }

        [Outlet]
        private NSTextField UsernameTextBox { get; set; }

        [Outlet]
        private NSTextField LoginErrorLabel { get; set; }

        [Outlet]
        private NSButton ForgotPasswordButton { get; set; }

        [Outlet]
        private NSButton LogInButton { get; set; }

        [Outlet]
        private NSLayoutConstraint LayoutConstraint { get; set; }

        [Outlet]
        private NSSecureTextField PasswordTextBox { get; set; }

        [Outlet]
        private NSButton AnonymizerPolicy { get; set; }

        [Outlet]
        private NSButton TermsOfService { get; set; }

        /// <summary>
        /// Disposes each outlet and sets it to null. The null checks mean a repeat call skips
        /// outlets that were already released rather than disposing them twice.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (NewAccountButton != null)
            {
                NewAccountButton.Dispose();
                NewAccountButton = null;
            }

            if (UsernameTextBox != null)
            {
                UsernameTextBox.Dispose();
                UsernameTextBox = null;
            }

            if (LoginErrorLabel != null)
            {
                LoginErrorLabel.Dispose();
                LoginErrorLabel = null;
            }

            if (ForgotPasswordButton != null)
            {
                ForgotPasswordButton.Dispose();
                ForgotPasswordButton = null;
            }

            if (LogInButton != null)
            {
                LogInButton.Dispose();
                LogInButton = null;
            }

            if (LayoutConstraint != null)
            {
                LayoutConstraint.Dispose();
                LayoutConstraint = null;
            }

            if (PasswordTextBox != null)
            {
                PasswordTextBox.Dispose();
                PasswordTextBox = null;
            }

            if (AnonymizerPolicy != null)
            {
                AnonymizerPolicy.Dispose();
                AnonymizerPolicy = null;
            }

            if (TermsOfService != null)
            {
                TermsOfService.Dispose();
                TermsOfService = null;
            }
        }
    }
}

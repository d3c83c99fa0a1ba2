/*
 * Builds the title and message for an exception window from an optional app name and message, and
 * holds an editable e-mail address. The constructor stores both inputs, then Initialize derives
 * the title and message from them.
 */
using RalnoVan.Infrastructure.Properties;
using System;

namespace RalnoVan.ExceptionHandling.ViewModels
{
    public partial class ExceptionWindowViewModel
    {
        public ExceptionWindowViewModel([CanBeNull] string appName = null, [CanBeNull] string message = null)
        {
            _appName = appName;
            _message = message;
            Initialize();
        }

        private void Initialize()
        {
            var nameOfApp = string.IsNullOrWhiteSpace(_appName) ? "an application" : _appName;

            ItsTitle = $"{nameOfApp} Exception";
            // Example: appName "Foo" with a null message gives "Foo Exception" and "Oops... Foo
            // encountered a problem."; whitespace names use "an application", but an empty
            // non-null message is kept.
            ItsMessage = _message ?? $"Oops... {nameOfApp} encountered a problem.";
        }

        public string ItsTitle { get; private set; }
        public string ItsEmailAddress { get; set; }
        public string ItsMessage { get; private set; }

        /// <summary>
        /// Keeps the text the user has entered so far (the e-mail address field) and returns it.
        /// </summary>
        public string PreserveAndGetUserInputText()
        {
            _preservedUserInputText = ItsEmailAddress;
            return _preservedUserInputText;
        }

        private string _preservedUserInputText;
        private readonly string _message;
        private readonly string _appName;
    }
}

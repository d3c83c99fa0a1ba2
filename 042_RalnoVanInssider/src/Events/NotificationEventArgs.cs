/*
 * Event arguments for a notification, holding a main message, an optional hyperlink with its link
 * text, and a trailing message. The texts are fixed at construction through private setters, and
 * only the restart flag can be changed afterwards.
 */
using System;

namespace RalnoVan.Inssider.Events
{
    public class NotificationEventArgs : EventArgs
    {
        private string _message;
        private string _trailingMessage;
        private string _hyperlink;
        private string _hyperlinkMessage;
        private bool _showRestartAfterCtaFlag;

        public string ItsMessage
        {
            get { return _message; }
            private set { _message = value; }
        }

        public string ItsTrailingMessage
        {
            get { return _trailingMessage; }
            private set { _trailingMessage = value; }
        }

        public string ItsHyperlink
        {
            get { return _hyperlink; }
            private set { _hyperlink = value; }
        }

        public string ItsHyperlinkMessage
        {
            get { return _hyperlinkMessage; }
            private set { _hyperlinkMessage = value; }
        }

        public bool ItsShowRestartAfterCtaFlag
        {
            get { return _showRestartAfterCtaFlag; }
            set { _showRestartAfterCtaFlag = value; }
        }

        /// <summary>
        /// This constructor leaves the hyperlink and hyperlink message null but sets the trailing
        /// message to empty, so readers can use the trailing text without a null check.
        /// </summary>
        public NotificationEventArgs(string message)
        {
            ItsMessage = message;
            ItsTrailingMessage = string.Empty;
        }

        public NotificationEventArgs(string message, string hyperlinkMessage, string hyperlink, string trailingMessage = null)
        {
            ItsMessage = message;
            // A null or omitted trailing message becomes an empty string, which matches the
            // one-argument constructor.
            ItsTrailingMessage = trailingMessage ?? string.Empty;
            ItsHyperlinkMessage = hyperlinkMessage;
            ItsHyperlink = hyperlink;
        }
    }
}

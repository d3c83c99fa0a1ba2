/*
 * Holds a warning window's message, optional link and cancel option as change-notifying
 * properties. The constructor copies its arguments into the properties and decides whether a link
 * can be shown. SetLinkUrl then replaces the link address with the address plus a source suffix
 * when both are given. Every setter returns early on an unchanged value, so bindings are notified
 * only on real changes.
 */
using System;
using System.ComponentModel.Design;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    public class WarningWindowViewModel : NotificationObject
    {
        private string _warningMessage;
        private string _linkMessage;
        private string _linkUrl;
        private bool _hasLinkUrlFlag;
        private bool _cancelFlag;
        
        public string ItsWarningMessage
        {
            get => _warningMessage;
            set
            {
                if (_warningMessage == value)
                {
                    return;
                }

                _warningMessage = value;
                RaisePropertyChanged(()=>ItsWarningMessage);
            }
        }

        public string ItsLinkMessage
        {
            get => _linkMessage;
            set
            {
                if (_linkMessage == value)
                {
                    return;
                }

                _linkMessage = value;
                RaisePropertyChanged(()=>ItsLinkMessage);
            }
        }

        public string ItsLinkUrl
        {
            get => _linkUrl;
            set
            {
                if (_linkUrl == value)
                {
                    return;
                }

                _linkUrl = value;
                RaisePropertyChanged(()=>ItsLinkUrl);
            }
        }

        public bool ItsHasLinkUrlFlag
        {
            get => _hasLinkUrlFlag;
            set
            {
                if (value == _hasLinkUrlFlag)
                {
                    return;
                }

                _hasLinkUrlFlag = value;
                RaisePropertyChanged(()=>ItsHasLinkUrlFlag);
            }
        }

        public bool ItsCancelFlag
        {
            get => _cancelFlag;
            set
            {
                if (value == _cancelFlag)
                {
                    return;
                }

                _cancelFlag = value;
                RaisePropertyChanged(()=>ItsCancelFlag);
            }
        }

        public WarningWindowViewModel(string warningMessage, string linkMessage = null, string linkUrl = null, string linkSource = null, bool cancelFlag = false)
        {
            ItsWarningMessage = warningMessage;
            ItsLinkUrl = linkUrl;
            ItsCancelFlag = cancelFlag;
            ItsLinkMessage = linkMessage;
            // A link counts as present only when both the message and the address are non-empty;
            // linkSource plays no part in this flag.
            ItsHasLinkUrlFlag = !string.IsNullOrEmpty(linkMessage) && !string.IsNullOrEmpty(linkUrl);

            // Runs after ItsLinkUrl was set, so a combined address overwrites the plain one and
            // raises a second notification.
            SetLinkUrl(linkUrl, linkSource);
        }

        private void SetLinkUrl(string linkUrl, string linkSource)
        {
            if (!string.IsNullOrEmpty(linkUrl))
            {
                if (!string.IsNullOrEmpty(linkSource))
                {
                    // This is plain concatenation with no separator: an address "abc" and a source
                    // "xyz" give "abcxyz". A source with no address is ignored.
                    ItsLinkUrl = String.Concat(linkUrl, linkSource);
                }
            }
            
        }
    }
}

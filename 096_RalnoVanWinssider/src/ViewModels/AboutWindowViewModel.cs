using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Winssider.ViewModels
{
    [Export]
    public class AboutWindowViewModel : NotificationObject
    {
        /// <summary>
        /// Application information shown in the about window.
        /// </summary>
        private readonly ApplicationInformationBase _information;
        private List<string> _itsLicenseStrings;
        private string _itsTitle;
        private string _itsHeader;
        private string _itsFooter;
        private string _itsCompanyUrl;
        /// <summary>
        /// Backing field for the version text.
        /// </summary>
        private string _itsVersionString;

        /// <summary>
        /// The window names the program and its version (its assembly's product and file version), from the program's
        /// own information; it is made with the Help menu, before the shell shows, so it reads nothing of the shell. No
        /// file gives the edition's footer, company link or licence lines, so the footer and link stay unset and the
        /// list empty.
        /// </summary>
        [ImportingConstructor]
        public AboutWindowViewModel(ApplicationInformationBase information)
        {
            _information = information;
            _itsVersionString = _information.GetApplicationAttribute<AssemblyFileVersionAttribute>()?.Version;
            ItsTitle = _information.GetApplicationAttribute<AssemblyProductAttribute>()?.Product;
            ItsHeader = string.Format("{0} {1}", ItsTitle, _itsVersionString);
            ItsLicenseStrings = new List<string>();
        }

        public string ItsTitle
        {
            get { return _itsTitle; }
            set { SetProperty(ref _itsTitle, value); }
        }

        /// <summary>
        /// Assigning a new list raises change notification; adding to or removing from the current
        /// list does not.
        /// </summary>
        public List<string> ItsLicenseStrings
        {
            get { return _itsLicenseStrings; }
            set { SetProperty(ref _itsLicenseStrings, value); }
        }

        public string ItsHeader
        {
            get { return _itsHeader; }
            set { SetProperty(ref _itsHeader, value); }
        }

        public string ItsFooter
        {
            get { return _itsFooter; }
            set { SetProperty(ref _itsFooter, value); }
        }

        /// <summary>
        /// Company link shown in the about window.
        /// </summary>
        public string ItsCompanyUrl
        {
            get { return _itsCompanyUrl; }
            set { SetProperty(ref _itsCompanyUrl, value); }
        }
    }
}

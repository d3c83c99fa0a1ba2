using System;
using System.ComponentModel;

namespace RalnoVan.ReportBuilder.ViewModel
{
    /// <summary>
    ///     The members the block view models and the generators use. The blocks name the same few values in several
    ///     ways (a graph's header, a text block's header text and the HTML's title are all the block's title); each
    ///     alias below reads and writes the one value it names.
    /// </summary>
    public abstract partial class AbstractReportBlockViewModel : INotifyPropertyChanged
    {
        private string itsBlockName;
        private string itsDescription;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raised after a block has copied its content to the clipboard.
        /// </summary>
        public event EventHandler CopiedToClipboard;

        public string BaseName
        {
            get => ItsBaseName;
            set => ItsBaseName = value;
        }

        /// <summary>
        ///     The block's name in the report's block list.
        /// </summary>
        public string Name
        {
            get => itsBlockName;
            set => itsBlockName = value;
        }

        public string ReportBlockName
        {
            get => itsBlockName;
            set => itsBlockName = value;
        }

        /// <summary>
        ///     The heading printed above the block.
        /// </summary>
        public string Title
        {
            get => ItsTitle;
            set => ItsTitle = value;
        }

        public string HeaderText
        {
            get => ItsTitle;
            set => ItsTitle = value;
        }

        public string ItsHeaderText => ItsTitle;

        public string ItsReportHeader
        {
            get => ItsTitle;
            set => ItsTitle = value;
        }

        /// <summary>
        ///     The plain text printed under the block (encoded when written to HTML).
        /// </summary>
        public string Description
        {
            get => itsDescription;
            set => itsDescription = value;
        }

        public string Text
        {
            get => itsDescription;
            set => itsDescription = value;
        }

        public string ItsText => itsDescription;

        public string ItsReportDescription
        {
            get => itsDescription;
            set => itsDescription = value;
        }

        public string DataHash { get; set; }

        public string DataSaveTimestamp
        {
            get => ItsTimestamp;
            set => ItsTimestamp = value;
        }

        /// <summary>
        ///     True once the user has edited the block's text; such a block is filled by the work area, not from the
        ///     defaults.
        /// </summary>
        public bool IsCustomized { get; set; }

        protected int ThumbnailWidth => ItsThumbnailWidth;

        protected int ThumbnailHeight => ItsThumbnailHeight;

        protected static string DefaultUserInfoReportBlockText => "Enter your name and contact details.";
        protected static string DefaultUserInfoReportBlockHeader => "User Information";
        protected static string DefaultCompanyInfoReportBlockText => "Enter your company's details.";
        protected static string DefaultCompanyInfoReportBlockHeader => "Company Information";
        protected static string DefaultLogoTextBoxText => "Enter the text shown beside the logo.";
        protected static string DefaultLogoTextBoxHeader => "Logo";
        protected static string DefaultCommentsTextBoxText => "Enter your comments.";
        protected static string DefaultCommentsTextBoxHeader => "Comments";
        protected static string DefaultDescriptionReportBlockHeader => "Description";

        internal virtual void UpdateReportImage()
        {
        }

        /// <summary>
        ///     The key of the view the block was made from in the reportables (its base name); null for a block
        ///     the user wrote.
        /// </summary>
        public string ReportableKey => ItsBaseName;

        public string Id => ItsBaseName;

        /// <summary>
        ///     The kind of block as the property dialogs look up its view's defaults: the view it came from.
        /// </summary>
        public string ReportBlockType => ItsBaseName;

        /// <summary>
        ///     Renders the block's picture again from its view.
        /// </summary>
        public void TakeSnapshot()
        {
            UpdateReportImage();
        }

        public void Copy()
        {
            CopyToClipboard();
        }

        internal virtual void DisposeImages()
        {
        }

        internal virtual void CopyToClipboard()
        {
        }

        internal virtual void InitializeTextBlock()
        {
        }

        /// <summary>
        ///     An empty or null name tells listeners that every property changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnReportBlockUpdated()
        {
            OnPropertyChanged(string.Empty);
        }

        protected void RefreshThumbnail()
        {
            OnPropertyChanged("ItsThumbnailImage");
        }

        protected void OnCopiedToClipboard()
        {
            CopiedToClipboard?.Invoke(this, EventArgs.Empty);
        }
    }
}

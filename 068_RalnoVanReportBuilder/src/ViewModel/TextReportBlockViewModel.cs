/*
 * View model for one text block of a report, whose panel type is fixed at construction. A block is
 * built in one of three ways: from a panel type, which applies settings-based or built-in defaults
 * unless it is customized; from a CustomTextBlock; or from an XML element, which applies defaults
 * and then overwrites header and text. WriteXml emits a ReportRow element that InitFromXml can
 * read back.
 */
using System;
using System.Xml.Linq;
using System.Xml;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.Resources;
using RalnoVan.Diagnostics;
using RalnoVan.Windows.Controls.WPFToolKit.Extended;

namespace RalnoVan.ReportBuilder.ViewModel
{
    public sealed partial class TextReportBlockViewModel : AbstractReportBlockViewModel
    {

        #region properties
        /// <summary>
        /// Set in every constructor; it selects which defaults InitializeToDefaults applies and is
        /// written out as the TextPanelType attribute.
        /// </summary>
        private readonly TextPanelType textPanelType;
        public TextPanelType ItsTextPanelType
        {
            get
            {
                return textPanelType;
            }
        }
        private CustomTextBlock customTextBlock;
        public CustomTextBlock ItsCustomTextBlock
        {
            get
            {
                return customTextBlock;
            }
            set
            {
                customTextBlock = value;
            }
        }
        /// <summary>
        /// Kept equal to Text whenever a default or description text is assigned through chained
        /// assignment; InitFromXml sets only Text.
        /// </summary>
        private string plainTextDescription;
        public string ItsPlainTextDescription
        {
            get
            {
                return plainTextDescription;
            }
            set
            {
                plainTextDescription = value;
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Runs InitializeTextBlock immediately, so a new block gets either defaults or the work
        /// area's text box setup, depending on IsCustomized.
        /// </summary>
        public TextReportBlockViewModel(TextPanelType type)
        {
            textPanelType = type;

            InitializeTextBlock();
        }

        /// <summary>
        /// Does not call InitializeTextBlock. Only the CustomText and Description panel types get
        /// content here; any other type keeps just its panel type and header.
        /// </summary>
        public TextReportBlockViewModel(CustomTextBlock block)
        {
            textPanelType = block.ItsTextPanelType;
            HeaderText = block.ItsHeaderText;

            switch (block.ItsTextPanelType)
            {
                case TextPanelType.CustomText:
                    ItsCustomTextBlock = block;
                    break;
                case TextPanelType.Description:
                    Text = ItsPlainTextDescription = ReportBlockTextContent.Default(ItsBlockType);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Chains to the panel-type constructor, so defaults are applied first and InitFromXml then
        /// overwrites the header and text.
        /// </summary>
        public TextReportBlockViewModel(XElement xElement, TextPanelType type)
            : this(type)
        {
            InitFromXml(xElement);
        }
        #endregion

        #region Write XML
        /// <summary>
        /// Writes one ReportRow element with version and panel-type attributes and HeaderText and
        /// Text children, the same child names InitFromXml reads.
        /// </summary>
        public override void WriteXml(XmlWriter writer, Ionic.Zip.ZipFile zip, string imagesOutputDir)
        {
            writer.WriteStartElement(IDictionary.ReportRow);
            {
                writer.WriteAttributeString(IDictionary.Version, IDictionary.CurrentVersion);
                writer.WriteAttributeString(IDictionary.TextPanelType, textPanelType.ToString());
                writer.WriteElementString(IDictionary.HeaderText, ItsHeaderText);
                writer.WriteElementString(IDictionary.Text, ItsText);
            }
            writer.WriteEndElement();
        }
        #endregion

        #region Overridden Methods

        internal override void InitializeTextBlock()
        {
            // A block that is not customized takes defaults and returns early; customized blocks
            // are handed to WorkArea.InitializeTextBox instead.
            if (!IsCustomized)
            {
                InitializeToDefaults();
                return;
            }

            WorkArea.InitializeTextBox(this);
        }

        private void InitializeToDefaults()
        {
            // For each settings-backed type, an empty settings text falls back to the built-in
            // default: a CompanyInfoText of "" yields DefaultCompanyInfoReportBlockText, while any
            // other value is used as is.
            switch (ItsTextPanelType)
            {
                case TextPanelType.UserInfo:
                    Text = ItsPlainTextDescription = ApplicationContextSource.GetSettings().UserInfoText == string.Empty
                        ? DefaultUserInfoReportBlockText
                        : ApplicationContextSource.GetSettings().UserInfoText;
                    HeaderText = DefaultUserInfoReportBlockHeader;
                    break;

                case TextPanelType.CompanyInfo:
                    Text = ItsPlainTextDescription = ApplicationContextSource.GetSettings().CompanyInfoText == string.Empty
                        ? DefaultCompanyInfoReportBlockText
                        : ApplicationContextSource.GetSettings().CompanyInfoText;
                    HeaderText = DefaultCompanyInfoReportBlockHeader;
                    break;

                case TextPanelType.Logo:
                    Text = ItsPlainTextDescription = ApplicationContextSource.GetSettings().LogoText == string.Empty
                        ? DefaultLogoTextBoxText
                        : ApplicationContextSource.GetSettings().LogoText;
                    HeaderText = DefaultLogoTextBoxHeader;
                    break;

                case TextPanelType.Comments:
                    Text = ItsPlainTextDescription = ApplicationContextSource.GetSettings().CommentsText == string.Empty
                        ? DefaultCommentsTextBoxText
                        : ApplicationContextSource.GetSettings().CommentsText;
                    HeaderText = DefaultCommentsTextBoxHeader;
                    break;

                // Description starts empty with only a default header; other unlisted types also
                // start empty but keep whatever HeaderText already holds.
                case TextPanelType.Description:
                    Text = ItsPlainTextDescription = string.Empty;
                    HeaderText = DefaultDescriptionReportBlockHeader;
                    break;

                default:
                    Text = ItsPlainTextDescription = string.Empty;
                    break;
            }
        }

        private void InitFromXml(XElement element)
        {
            // Element returns null when the HeaderText or Text child is missing, so the Value
            // access then throws a NullReferenceException.
            HeaderText = element.Element(IDictionary.HeaderText).Value.ToStringCR();
            Text = element.Element(IDictionary.Text).Value.ToStringCR();
        }
        #endregion
    }
}

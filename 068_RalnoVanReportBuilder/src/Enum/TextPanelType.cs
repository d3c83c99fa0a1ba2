namespace RalnoVan.ReportBuilder.Enum
{
    /// <summary>
    /// Enumerable type for value of text within text panel
    /// </summary>
    public enum TextPanelType
    {
        /// <summary>
        /// Empty is zero, so an unset TextPanelType field reads as Empty. Values follow member
        /// order, so inserting a member shifts every later value.
        /// </summary>
        Empty,

        /// <summary>
        /// Text content for spectrum analyzer with 6 rows of data
        /// </summary>
        SpectrumAnalyzerOverview,

        /// <summary>
        /// Text content for 2.4 Ghz band
        /// </summary>
        TwoFourGhz,

        /// <summary>
        /// Text content for 5 Ghz band
        /// </summary>
        FiveGhz,

        /// <summary>
        /// Text content for 6 Ghz band
        /// </summary>
        SixGhz,

        /// <summary>
        /// Free form text area
        /// </summary>
        Custom,

        /// <summary>
        /// Title and date
        /// </summary>
        Header,

        // Members the text blocks and the HTML generator name.
        RECOMMENDATIONS,
        UserInfo,
        CompanyInfo,
        Logo,
        Comments,
        Description,
        CustomText,

        // The text styles the side bar's add-text menu items are tagged with.
        Standard,
        LeftIndent,
        Bold,
        Italics,
        BoldItalics,

        // The name the text dialog gives the spectrum analyzer's overview.
        Analyzer = SpectrumAnalyzerOverview
    }
}

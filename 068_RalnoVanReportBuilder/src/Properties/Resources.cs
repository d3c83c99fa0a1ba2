using System.Drawing;

namespace RalnoVan.ReportBuilder.Properties
{
    /// <summary>
    /// The report builder's resource class (key holder): no resource file of it is in this
    /// code base, so each text is an opaque key of its own (its name) and the window icon a blank
    /// placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Icon chirpicon => Icon.FromHandle(new Bitmap(16, 16).GetHicon());

        internal static string ReportChartProperties_InitializeComponent_HideSaveErrorMessage => nameof(ReportChartProperties_InitializeComponent_HideSaveErrorMessage);
        internal static string SAVE_CANCEL => nameof(SAVE_CANCEL);
        internal static string SAVE_OK => nameof(SAVE_OK);
        internal static string TextProperties_InitializeComponent_Decrease_Image_Width__ => nameof(TextProperties_InitializeComponent_Decrease_Image_Width__);
        internal static string TextProperties_InitializeComponent_Description_ => nameof(TextProperties_InitializeComponent_Description_);
        internal static string TextProperties_InitializeComponent_Edit_Text_ => nameof(TextProperties_InitializeComponent_Edit_Text_);
        internal static string TextProperties_InitializeComponent_Increase_Image_Width__ => nameof(TextProperties_InitializeComponent_Increase_Image_Width__);
        internal static string TextProperties_InitializeComponent_Report_Title_ => nameof(TextProperties_InitializeComponent_Report_Title_);
        internal static string TextProperties_InitializeComponent_Text_ => nameof(TextProperties_InitializeComponent_Text_);
        internal static string TextProperties_InitializeComponent_Text_Title_ => nameof(TextProperties_InitializeComponent_Text_Title_);
    }
}

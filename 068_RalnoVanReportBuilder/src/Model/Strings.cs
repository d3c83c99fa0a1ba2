namespace RalnoVan.ReportBuilder.Model
{
    /// <summary>
    /// The picture dialog's texts. The file filter is the one the title page dialog gives in plain form for the
    /// same choice (a picture file); the title is an opaque key of its own.
    /// </summary>
    internal static class Strings
    {
        internal static string ImageFileFilter => "Images|*.bmp;*.emf;*.exif;*.gif;*.ico;*.jpeg;*.jpg;*.png;*.tiff;*.wmf";

        internal static string BrowseImageToInsert => nameof(BrowseImageToInsert);

        // The older text editor's (RalnoVan.ReportBuilder.PropertiesRichTextBox) font-change failure message.
        internal static string FailedToChangeFont => nameof(FailedToChangeFont);

        internal static string Error => nameof(Error);
    }
}

namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    /// Hands the side bar the dialog that picks a picture for a new image block.
    /// </summary>
    internal static class ImageProviderContainer
    {
        internal static ImageBlockProperties GetProperties()
        {
            return new ImageBlockProperties();
        }
    }
}

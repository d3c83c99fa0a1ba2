using System.Drawing;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder.View;

/// <summary>
/// The members the side bar and the controller use that the tile's own file does not hold.
/// </summary>
public partial class ReportBlockView
{
    /// <summary>
    /// The view the block was made from, set by the controller once the reportable views are known.
    /// </summary>
    public IReportable? Reportable { get; set; }

    /// <summary>
    /// Shows the block's name in the header and its thumbnail (a text block, which has none, shows its title).
    /// </summary>
    internal void RefreshThumbnail()
    {
        infoLabel.Text = ItsViewModel.Name ?? ItsViewModel.Title ?? string.Empty;

        Image? thumbnail = ItsViewModel switch
        {
            GraphReportBlockViewModel graph => graph.ItsThumbnailImage,
            ImageReportBlockViewModel image => image.ItsThumbnailImage,
            TableReportBlockViewModel table => table.ItsThumbnailImage,
            TitlePageReportBlockViewModel titlePage => titlePage.ItsThumbnailImage,
            _ => null
        };

        tableThmbnail.Image = thumbnail;
        if (thumbnail != null)
        {
            if (!thumbnailPanel.Controls.Contains(tableThmbnail))
            {
                thumbnailPanel.Controls.Add(tableThmbnail);
            }
            label1.Text = string.Empty;
            return;
        }

        thumbnailPanel.Controls.Remove(tableThmbnail);
        label1.Text = ItsViewModel.Title ?? string.Empty;
    }
}

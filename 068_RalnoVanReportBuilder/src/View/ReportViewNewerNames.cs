using System.Collections.Generic;
using System.Drawing;
using RalnoVan.Chrome;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Event;
using RalnoVan.ReportBuilder.Extension;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    /// The names the side bar, the block view and the property dialogs use for what the style provider, the
    /// schemes, the reportable views and the editors already hold.
    /// </summary>
    public static class ReportViewNewerNames
    {
        extension(StyleProvider provider)
        {
            public IImageScheme Images => provider.ItsDispalyImageScheme;

            public IImageScheme ImageScheme => provider.ItsDispalyImageScheme;

            public AbstractColorScheme Scheme => provider.ColorScheme;
        }

        extension(IImageScheme scheme)
        {
            public Image AddText16 => scheme.ItsAddReportBlockImage;

            public Image Open16 => scheme.ItsReportImage;

            public Image ReportBuilderButtonSnapImage => scheme.ItsResnapImage;

            public Image ReportBuilderButtonEditImage => scheme.ItsEditPropertiesImage;

            public Image ReportBuilderButtonCopyImage => scheme.ItsClipboardImage;

            public Image ReportBuilderButtonDeleteImage => scheme.ItsDeleteImage;
        }

        extension(AbstractColorScheme scheme)
        {
            public Color NormalText => scheme.ItsForeColor;

            public Color ReportBuilderBlockBackColor => scheme.ItsBackColor;

            public Color ReportBuilderBlockForeColor => scheme.ItsForeColor;

            /// <summary>
            /// A block's header and its buttons under the mouse.
            /// </summary>
            public Color ReportBuilderButtonFrontColor => scheme.ItsMouseHoverBackColor;

            /// <summary>
            /// A block's button while pressed.
            /// </summary>
            public Color ReportBuilderButtonBackColor => scheme.ItsSelectedItemBackColor;

            public Color GridViewSelectedCellBorder => scheme.ItsBorderColor;

            public Color CardBorder => scheme.ItsHighlightColor;
        }

        extension(IReportable reportable)
        {
            /// <summary>
            /// How the side bar lists the view: a table view or an image view, offered while the view shows its
            /// add-to-report button, under the title of its report data.
            /// </summary>
            public ReportDescriptor ReportDescriptor
            {
                get
                {
                    ReportData data = reportable.ItsReportData;
                    return new ReportDescriptor(
                        data != null && data.ItsReportBlockType == ReportBlockTypeEnum.Table
                            ? ReportBlockTypeEnum.TableView
                            : ReportBlockTypeEnum.ImageView,
                        reportable.ItsShowInAddToReportFlag,
                        data?.ItsTitle);
                }
            }

            public string DefaultDescription
            {
                get => reportable.ItsReportData?.ItsDefaultDescription;
                set
                {
                    if (reportable.ItsReportData != null)
                        reportable.ItsReportData.ItsDefaultDescription = value;
                }
            }

            /// <summary>
            /// The view's description as the user wrote it.
            /// </summary>
            public string MarkupText => reportable.ItsReportData?.ItsUserDescription ?? string.Empty;

            /// <summary>
            /// Gives the view the description with its pictures one step narrower.
            /// </summary>
            public void DecreaseImageWidth(string markup)
            {
                reportable.UpdateReportDescription((markup ?? string.Empty).DecreaseImageWidth());
            }
        }

        extension(ReportBlockView view)
        {
            public AbstractReportBlockViewModel ViewModel => view.ItsViewModel;

            public AbstractReportBlockViewModel GetAbstractViewModel() => view.ItsViewModel;

            public bool IsDragging => view.ItsDragState;

            /// <summary>
            /// Where the dragged block is, in the blocks panel's coordinates.
            /// </summary>
            public Point DragLocation => view.DragPoint;

            /// <summary>
            /// The id a block's page has in the preview, from its position (an opaque key of its own).
            /// </summary>
            public static string ElementNameFormat => "ElementNameFormat{0}";
        }

        extension(TextProperties dialog)
        {
            /// <summary>
            /// The block the dialog made or edited; null until OK.
            /// </summary>
            public TextReportBlockViewModel ViewModel => dialog.ItsBlock;
        }

        extension(ImageBlockProperties dialog)
        {
            public ImageReportBlockViewModel ViewModel => dialog.ItsBlock;
        }

        extension(OpenReportEventArgs args)
        {
            /// <summary>
            /// The blocks of the report file the event names.
            /// </summary>
            public List<AbstractReportBlockViewModel> Blocks => ReportLoader.ReadBlocks(args.ItsFileName);
        }
    }

    /// <summary>
    /// What the side bar reads of a reportable view to list it in its add-to-report menu.
    /// </summary>
    public sealed class ReportDescriptor
    {
        public ReportDescriptor(ReportBlockTypeEnum blockType, bool isAvailable, string title)
        {
            BlockType = blockType;
            IsAvailable = isAvailable;
            Title = title;
        }

        public ReportBlockTypeEnum BlockType { get; }

        public bool IsAvailable { get; }

        public string Title { get; }
    }
}

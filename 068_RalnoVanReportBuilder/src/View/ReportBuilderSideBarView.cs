/*
 * Implements a WinForms side-bar control where the user builds a report from stacked block views,
 * previews it as HTML in a WebBrowser, saves, opens or imports it, and exports it to PDF, HTML or
 * a copy of the preview. The constructor runs InitializeComponent, then InitStyleProvider (styles,
 * menu tags, custom-block menu, preview path, a fresh report with a title page), and only then
 * SubscribedToEvents. Block views live in the inner reflow panel exposed as ItsTableContainer and
 * ItsReportBlocks, while scrolling and column width come from the outer itsTableContainer. Every
 * block add or removal goes through OnBlocksChanged, which resizes blocks, sets
 * ItsReportChangedFlag and regenerates the preview file. CanCloseReport checks that flag before
 * New or Open replaces the report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.ViewModel;
using RalnoVan.ReportBuilder.Enum;
using Ninject;
using TuesPechkin;
using File = System.IO.File;
using NinjectContainer = RalnoVan.Diagnostics.NinjectKernelFactory;
using CustomTextReportBlockViewModel = RalnoVan.ReportBuilder.ViewModel.TextReportBlockViewModel;

namespace RalnoVan.ReportBuilder.View
{
    public partial class ReportBuilderSideBarView : UserControl
    {
        public static readonly Size DEFAULT_IMAGE_SIZE = new Size(ResourceTables.GetInt(120), ResourceTables.GetInt(90));

        /// <summary>
        /// Title page view model created by AddTitlePageBlock; both output-args builders read its
        /// titles, so it must be set before GeneratePreview or an export runs.
        /// </summary>
        public TitlePageReportBlockViewModel ItsTitlePageBlock { get; set; }
        /// <summary>
        /// Element name of the selected block, produced by SelectBlock from
        /// ReportBlockView.ElementNameFormat and the block's index in ItsReportBlocks.
        /// </summary>
        public string ItsSelectedElement { get; set; }
        /// <summary>
        /// Set to 1 by AddTitlePageBlock, at a point where the title page is the only block
        /// present.
        /// </summary>
        public int ItsFixedPanelCount { get; internal set; }
        /// <summary>
        /// Read from the outer itsTableContainer, which does the scrolling, not from the panel that
        /// holds the blocks.
        /// </summary>
        public int ItsHorizontalScrollValue { get { return itsTableContainer.HorizontalScroll.Value; } }
        /// <summary>
        /// Full path of the HTML preview, assigned in InitStyleProvider under the data folder;
        /// GeneratePreview writes this file and the WebBrowser navigates to it.
        /// </summary>
        public string ItsPreviewFileName { get; private set; }
        public WebBrowser ItsPreviewView { get; set; }
        /// <summary>
        /// Children of the inner reflow panel; the casts throughout this class treat every entry as
        /// a ReportBlockView, so only block views may be added here.
        /// </summary>
        public TableLayoutControlCollection ItsReportBlocks { get { return ItsTableContainer.Controls; } }
        /// <summary>
        /// Set by any block add or removal, by AddReportBlock and by import; cleared by a
        /// successful save, by Reset and by CanCloseReport when closing proceeds.
        /// </summary>
        public bool ItsReportChangedFlag { get; set; }
        /// <summary>
        /// Reportable views keyed by name; AddReportBlock looks up the menu item tag in it, and
        /// that tag is the descriptor title, so an entry is only addable when its key equals its
        /// title.
        /// </summary>
        public Dictionary<string, IReportable> ItsReportViews { get; set; }
        /// <summary>
        /// Returns itsReflowPanel, not the field itsTableContainer: the blocks and the Added,
        /// Removed and Paint handlers live on the inner panel, which sits in cell 0,0 of the outer
        /// scrolling container.
        /// </summary>
        public TableLayoutPanel ItsTableContainer { get { return itsReflowPanel; } }
        public int ItsVerticalScrollValue { get { return itsTableContainer.VerticalScroll.Value; } }

        /// <summary>
        /// Created on the first PDF export and reused for later ones.
        /// </summary>
        StandardConverter itsWkhtmltopdfConverter;
        /// <summary>
        /// Target path chosen in ExportReportAs; GetHtmlReportOutputArgsFromReportBlocks splits it
        /// into a folder and a file name.
        /// </summary>
        string itsExportFileName;
        StyleProvider itsStyleProvider;
        /// <summary>
        /// Holds the path given to the last Save As; SaveReport writes back to it and falls back to
        /// Save As while it is null or empty.
        /// </summary>
        string itsHeaderTemplate;
        /// <summary>
        /// Holds the extension from the last Save As; SaveReport also requires this to be non-empty
        /// before saving in place.
        /// </summary>
        string itsFooterTemplate;

        internal string GetHeaderTemplate()
        {
            return itsHeaderTemplate;
        }

        internal void SetHeaderTemplate(string value)
        {
            itsHeaderTemplate = value;
        }

        internal string GetFooterTemplate()
        {
            return itsFooterTemplate;
        }

        internal void SetFooterTemplate(string value)
        {
            itsFooterTemplate = value;
        }

        /// <summary>
        /// Tracks the report menu items created by AddReportMenuItem so their Click handlers can be
        /// detached before the menu is rebuilt; it is created in InitStyleProvider and must exist
        /// before UpdateAddToReportMenuItems runs.
        /// </summary>
        List<ToolStripMenuItem> itsCustomTextBlockMenuItems;
        List<ToolStripMenuItem> MenuItemsBelowCustomTextBlocks { get { return itsCustomTextBlockMenuItems; } set { itsCustomTextBlockMenuItems = value; } }

        /// <summary>
        /// Taken only by AdjustControls.
        /// </summary>
        readonly object updatePdfLocker = new object();
        /// <summary>
        /// One dialog instance is reused for every close prompt; InitStyleProvider copies the
        /// control's font into it.
        /// </summary>
        readonly SaveReportOnCloseDialog itsSaveReportOnCloseDialog = new SaveReportOnCloseDialog();

        IContainer components;
        FolderBrowserDialog folderBrowserDialog;
        TableLayoutPanel tableLayoutPanel;
        FFTableLayoutPanel itsReflowPanel;
        FFTableLayoutPanel itsTableContainer;
        ToolTip itsToolTip;
        ToolStripMenuItem standardTextToolStripMenuItem;
        ToolStripMenuItem leftIndentTextToolStripMenuItem;
        ToolStripMenuItem boldTextToolStripMenuItem;
        ToolStripMenuItem italicsToolStripMenuItem;
        ToolStripMenuItem boldItalicsTextToolStripMenuItem;
        ToolStripMenuItem itsHorizontalRuleToolStripMenuItem;
        ToolStripSeparator reportViewsSeparator;
        ToolStripMenuItem addPictureToReportToolStripMenuItem;
        ToolStripMenuItem newCustomTextToolStripMenuItem;
        ToolStripMenuItem manageCustomBlocksToolStripMenuItem;
        ToolStripSeparator textBlocksSeparator;
        ToolStripDropDownButton fileToolStripDropDownButton;
        ToolStripMenuItem newReportToolStripMenuItem;
        ToolStripMenuItem openReportToolStripMenuItem;
        ToolStripMenuItem importReportToolStripMenuItem;
        ToolStripSeparator fileToolStripSeparator1;
        ToolStripMenuItem saveReportToolStripMenuItem;
        ToolStripMenuItem saveReportAsToolStripMenuItem;
        ToolStripSeparator fileToolStripSeparator2;
        ToolStripMenuItem exportReportToolStripMenuItem;
        ToolStripDropDownButton addToReportToolStripDropDownButton;
        ToolStripSeparator customBlocksSeparator;
        ToolStripSeparator toolStripSeparator1;
        ToolStripMenuItem customBlocksToolStripMenuItem;
        ToolStripSeparator customBlocksListSeparator;
        ToolStripIgnoreFocus itsToolStrip;

        /// <summary>
        /// The order matters: InitStyleProvider creates the first report before SubscribedToEvents
        /// attaches OnBlocksChanged, so adding the initial title block neither marks the report
        /// changed nor regenerates the preview a second time.
        /// </summary>
        public ReportBuilderSideBarView()
        {
            InitializeComponent();
            InitStyleProvider();
            SubscribedToEvents();
        }

        /// <summary>
        /// Delegates used to marshal AutoScrollHandler and UpdateAddToReportMenuItems onto the UI
        /// thread.
        /// </summary>
        private delegate void AutoScrollCallback(bool towardTop);
        private delegate void UpdateAddToReportCallback();

        /// <summary>
        /// Scrolls the outer container one step up or down, first re-invoking itself on the UI
        /// thread when called from another thread. The value is clamped to the scroll range: with a
        /// step of 20 and Value 15, scrolling toward the top sets Minimum (0) instead of -5, and a
        /// Value already at the limit is left unchanged.
        /// </summary>
        public void AutoScrollHandler(bool towardTop)
        {
            if (InvokeRequired)
            {
                Invoke(new AutoScrollCallback(AutoScrollHandler), new object[] { towardTop });
                return;
            }
            VScrollProperties scroll = itsTableContainer.VerticalScroll;
            int step = ResourceTables.GetInt(29);
            if (towardTop)
            {
                if (scroll.Value > scroll.Minimum)
                {
                    if (scroll.Value - step < scroll.Minimum)
                    {
                        scroll.Value = scroll.Minimum;
                    }
                    else
                    {
                        scroll.Value -= step;
                    }
                }
            }
            else if (scroll.Value < scroll.Maximum)
            {
                if (scroll.Value + step > scroll.Maximum)
                {
                    scroll.Value = scroll.Maximum;
                }
                else
                {
                    scroll.Value += step;
                }
            }
        }

        /// <summary>
        /// Reapplies the toolbar images, then asks each block view to reset its own colours.
        /// </summary>
        public void ResetColorScheme()
        {
            ApplyStyleProvider();
            foreach (ReportBlockView view in ItsReportBlocks)
            {
                view.ResetColorScheme();
            }
        }

        #region  style provider stuff

        /// <summary>
        /// Runs once from the constructor. The preview path is built as the data folder plus two
        /// folder names and a file name; the folder is created and a fresh report generated. IO,
        /// access, argument, support and security failures in this part are logged as fatal, and
        /// ItsPreviewFileName stays unset if the failure happens before it is assigned.
        /// </summary>
        void InitStyleProvider()
        {
            itsStyleProvider = NinjectContainer.Instance.Kernel.Get<StyleProvider>();
            ApplyStyleProvider();
            SetMenuItemTags();
            SaveCompleter.Initialize();
            UpdateCustomBlockMenuItems();
            // None of the calls above use this list; UpdateAddToReportMenuItems and
            // AddReportMenuItem need it non-null.
            MenuItemsBelowCustomTextBlocks = new List<ToolStripMenuItem>();
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            try
            {
                string reportFolder = PathProvider.GetDataFolder()
                    + EmbeddedResourceTable.LookupString(14834) + Path.DirectorySeparatorChar
                    + EmbeddedResourceTable.LookupString(14664) + Path.DirectorySeparatorChar;
                // CreateDirectory does nothing when the folder already exists, so repeated starts
                // reuse it.
                Directory.CreateDirectory(reportFolder);
                ItsPreviewFileName = reportFolder + EmbeddedResourceTable.LookupString(14675);
                // Writes the first preview, which needs ItsPreviewFileName assigned on the
                // previous line.
                CreateNewReport();
                itsSaveReportOnCloseDialog.Font = Font;
            }
            catch(IOException e)
            {
                Log.Fatal("Exception loading RalnoVan.DataLogger.AdminTools.Report.htm", e);
            }
            catch (UnauthorizedAccessException e)
            {
                Log.Fatal("Exception loading RalnoVan.DataLogger.AdminTools.Report.htm", e);
            }
            catch (ArgumentException e)
            {
                Log.Fatal("Exception loading RalnoVan.DataLogger.AdminTools.Report.htm", e);
            }
            catch (NotSupportedException e)
            {
                Log.Fatal("Exception loading RalnoVan.DataLogger.AdminTools.Report.htm", e);
            }
            catch (SecurityException e)
            {
                Log.Fatal("Exception loading RalnoVan.DataLogger.AdminTools.Report.htm", e);
            }
        }

        /// <summary>
        /// Only the two drop-down buttons take images from the scheme; ResetColorScheme calls this
        /// again to pick up a changed scheme.
        /// </summary>
        void ApplyStyleProvider()
        {
            IImageScheme imageScheme = itsStyleProvider.Images;

            addToReportToolStripDropDownButton.Image = imageScheme.AddText16;
            fileToolStripDropDownButton.Image = imageScheme.Open16;
        }

        #endregion

        #region menu items

        void DisposeOldViews()
        {
            Dispose();
        }

        /// <summary>
        /// Rebuilds the custom block submenu: the three fixed items stay, then a separator and one
        /// item per stored block are appended, each tagged with its CustomTextBlock for
        /// CustomBlockMenuItem_Clicked. Manage is enabled only when at least one block exists.
        /// </summary>
        public void UpdateCustomBlockMenuItems()
        {
            ClearAllButDefaultTextPanels();

            if (BlockRepository.GetCustomBlocks().Any())
            {
                customBlocksToolStripMenuItem.DropDownItems.Add(customBlocksListSeparator);
                manageCustomBlocksToolStripMenuItem.Enabled = true;
            }
            else
            {
                manageCustomBlocksToolStripMenuItem.Enabled = false;
            }

            foreach (CustomTextBlock block in BlockRepository.GetCustomBlocks())
            {
                ToolStripMenuItem item = new ToolStripMenuItem(block.Title);
                item.Tag = block;
                customBlocksToolStripMenuItem.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Rebuilds the Add-to-report drop-down from scratch, marshalling to the toolbar's thread
        /// if needed. Available table views come first, then a separator, then available image
        /// views, then the fixed text, rule and custom block items. When ItsReportViews is null
        /// only the fixed items are added, without that separator.
        /// </summary>
        public void UpdateAddToReportMenuItems()
        {
            if (itsToolStrip.InvokeRequired)
            {
                itsToolStrip.Invoke(new UpdateAddToReportCallback(UpdateAddToReportMenuItems));
                return;
            }

            addToReportToolStripDropDownButton.DropDownItems.Clear();
            // Detaches the handlers of the previous report items so that items dropped by Clear no
            // longer call AddMenuItem_Click.
            UnsubscribeFromAddReportMenuItems();

            if (ItsReportViews != null)
            {
                foreach (KeyValuePair<string, IReportable> entry in ItsReportViews.Where(kvp => kvp.Value.ReportDescriptor.BlockType == ReportBlockTypeEnum.TableView))
                {
                    if (entry.Value.ReportDescriptor.IsAvailable)
                    {
                        AddReportMenuItem(entry.Value.ReportDescriptor.Title);
                    }
                }

                // Added whenever ItsReportViews is set, even if no view above or below it is
                // available.
                addToReportToolStripDropDownButton.DropDownItems.Add(reportViewsSeparator);

                foreach (KeyValuePair<string, IReportable> entry in ItsReportViews.Where(kvp => kvp.Value.ReportDescriptor.BlockType == ReportBlockTypeEnum.ImageView))
                {
                    if (entry.Value.ReportDescriptor.IsAvailable)
                    {
                        AddReportMenuItem(entry.Value.ReportDescriptor.Title);
                    }
                }
            }

            // These fixed items are the same instances on every rebuild; Clear removed them, so
            // adding them again here does not duplicate them.
            addToReportToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[]
            {
                textBlocksSeparator,
                boldItalicsTextToolStripMenuItem,
                itsHorizontalRuleToolStripMenuItem,
                standardTextToolStripMenuItem,
                leftIndentTextToolStripMenuItem,
                boldTextToolStripMenuItem,
                italicsToolStripMenuItem,
                customBlocksSeparator,
                customBlocksToolStripMenuItem
            });
        }

        void UnsubscribeFromAddReportMenuItems()
        {
            foreach (ToolStripMenuItem item in MenuItemsBelowCustomTextBlocks)
            {
                item.Click -= AddMenuItem_Click;
            }
            MenuItemsBelowCustomTextBlocks.Clear();
        }

        /// <summary>
        /// Text and Name come from looked-up format strings filled with the title. The Tag keeps
        /// the raw title, which AddMenuItem_Click passes to AddReportBlock as the ItsReportViews
        /// key.
        /// </summary>
        void AddReportMenuItem(string reportItemName)
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = string.Format(EmbeddedResourceTable.LookupString(13514), reportItemName);
            item.Name = string.Format(EmbeddedResourceTable.LookupString(14157), reportItemName);
            item.Size = new Size(ResourceTables.GetInt(49), 22);
            item.Tag = reportItemName;
            item.Click += AddMenuItem_Click;
            addToReportToolStripDropDownButton.DropDownItems.Add(item);
            MenuItemsBelowCustomTextBlocks.Add(item);
        }

        /// <summary>
        /// TextPanelMenuItem_Click casts the Tag of the five text items to TextPanelType, so these
        /// tags must be set before any of those items can be clicked.
        /// </summary>
        void SetMenuItemTags()
        {
            standardTextToolStripMenuItem.Tag = TextPanelType.Standard;
            leftIndentTextToolStripMenuItem.Tag = TextPanelType.LeftIndent;
            boldTextToolStripMenuItem.Tag = TextPanelType.Bold;
            italicsToolStripMenuItem.Tag = TextPanelType.Italics;
            boldItalicsTextToolStripMenuItem.Tag = TextPanelType.BoldItalics;
            addPictureToReportToolStripMenuItem.Tag = MenuItemTags.AddPicture;
            newCustomTextToolStripMenuItem.Tag = MenuItemTags.NewCustomText;
            customBlocksToolStripMenuItem.Tag = MenuItemTags.CustomBlocks;
            manageCustomBlocksToolStripMenuItem.Tag = MenuItemTags.ManageCustomBlocks;
            newReportToolStripMenuItem.Tag = MenuItemTags.NewReport;
            openReportToolStripMenuItem.Tag = MenuItemTags.OpenReport;
            importReportToolStripMenuItem.Tag = MenuItemTags.ImportReport;
            saveReportToolStripMenuItem.Tag = MenuItemTags.SaveReport;
            saveReportAsToolStripMenuItem.Tag = MenuItemTags.SaveReportAs;
            exportReportToolStripMenuItem.Tag = MenuItemTags.ExportReport;
        }

        /// <summary>
        /// The first three drop-down entries are the designer items (new custom text, add picture,
        /// manage); everything after them, the list separator and the block items, is removed from
        /// the end. With 7 items, four RemoveAt calls leave 3.
        /// </summary>
        void ClearAllButDefaultTextPanels()
        {
            while (customBlocksToolStripMenuItem.DropDownItems.Count > 3)
            {
                customBlocksToolStripMenuItem.DropDownItems.RemoveAt(customBlocksToolStripMenuItem.DropDownItems.Count - 1);
            }
        }

        #endregion

        #region Control Event Handling

        /// <summary>
        /// Handlers are attached to the inner block panel: any block add or removal runs
        /// OnBlocksChanged and every repaint runs PaintBlockBorders.
        /// </summary>
        void SubscribedToEvents()
        {
            ItsTableContainer.ControlAdded += OnBlocksChanged;
            ItsTableContainer.ControlRemoved += OnBlocksChanged;
            ItsTableContainer.Paint += PaintBlockBorders;
        }

        /// <summary>
        /// Disposes the control and detaches the three block-panel handlers; a FileLoadException
        /// raised along the way is swallowed.
        /// </summary>
        public void Close()
        {
            try
            {
                DisposeOldViews();
                UnsubscribeFromEvents();
            }
            catch (FileLoadException)
            {
            }
        }

        void UnsubscribeFromEvents()
        {
            ItsTableContainer.ControlAdded -= OnBlocksChanged;
            ItsTableContainer.ControlRemoved -= OnBlocksChanged;
            ItsTableContainer.Paint -= PaintBlockBorders;
        }

        public void HandleAutoRefresh()
        {
            GeneratePreview();
        }

        /// <summary>
        /// The removal fires ControlRemoved, so OnBlocksChanged resizes the blocks, marks the
        /// report changed and refreshes the preview.
        /// </summary>
        public void RemovePanel(ReportBlockView block)
        {
            ItsReportBlocks.Remove(block);
        }

        /// <summary>
        /// Looks the name up in ItsReportViews and builds a table or image block view model for it
        /// through ReportBlockFactory. An unknown name returns with nothing changed; a found entry
        /// of any other block type adds nothing but still sets the changed flag.
        /// </summary>
        public void AddReportBlock(string reportItemName)
        {
            IReportable itemToAdd;
            bool foundReportable = ItsReportViews.TryGetValue(reportItemName, out itemToAdd);
            if (!foundReportable)
                return;

            ReportBlockTypeEnum itemType = itemToAdd.ReportDescriptor.BlockType;

            if (itemType == ReportBlockTypeEnum.TableView)
            {
                AddTextBlock(ReportBlockFactory.GetViewModelByReportType(itemToAdd));
            }
            else if (itemType == ReportBlockTypeEnum.ImageView)
            {
                AddTextBlock(ReportBlockFactory.GetImageBlockViewModelByType(itemToAdd));
            }
            ItsReportChangedFlag = true;
        }

        #endregion

        #region command handling

        /// <summary>
        /// The sender's Tag is the title stored by AddReportMenuItem.
        /// </summary>
        void AddMenuItem_Click(object sender, EventArgs e)
        {
            AddReportBlock(Convert.ToString(((ToolStripMenuItem)sender).Tag));
        }

        void itsHorizontalRuleBtn_Click(object sender, EventArgs e)
        {
            AddTextBlock(new HorizontalRuleReportBlockViewModel());
        }

        /// <summary>
        /// The Tag was set to a TextPanelType in SetMenuItemTags. Bold italics first opens a
        /// TextProperties dialog and adds nothing when the dialog leaves ViewModel null; the other
        /// types get a view model from ReportBlockFactory directly.
        /// </summary>
        private void TextPanelMenuItem_Click(object sender, EventArgs e)
        {
            TextPanelType type = (TextPanelType)((ToolStripMenuItem)sender).Tag;
            if (type == TextPanelType.BoldItalics)
            {
                TextProperties textProperies = new TextProperties(TextPanelType.BoldItalics);
                textProperies.ShowDialog();
                if (textProperies.ViewModel == null)
                {
                    return;
                }
                AddTextBlock(textProperies.ViewModel);
                return;
            }
            AddTextBlock(ReportBlockFactory.CreateTextBlockViewModel(type));
        }

        /// <summary>
        /// Creates the matching view for the model, appends it, which fires OnBlocksChanged, and
        /// selects it. This passes true to the factory, whereas AddTitlePageBlock passes false.
        /// </summary>
        void AddTextBlock(AbstractReportBlockViewModel block)
        {
            ReportBlockView view = ReportBlockFactory.GetReportBlockViewOfMatchingType(this, block, true);
            ItsReportBlocks.Add(view);
            SelectBlock(view);
        }

        /// <summary>
        /// For example, the third block in the panel has index 2, which is formatted with
        /// ElementNameFormat; a control not in the panel gives -1 and leaves the selection
        /// unchanged.
        /// </summary>
        public void SelectBlock(ReportBlockView control)
        {
            var index = ItsReportBlocks.IndexOf(control);

            if (index == -1)
                return;
            ItsSelectedElement = string.Format(ReportBlockView.ElementNameFormat, index);
        }

        public void SelectFirstBlock()
        {
            if (ItsReportBlocks.Count > 0)
            {
                SelectBlock((ReportBlockView)ItsReportBlocks[0]);
            }
        }

        /// <summary>
        /// Sizes every block to the outer container's width minus its horizontal margins, and also
        /// minus the system scrollbar width when the vertical scrollbar shows. With a 300 px
        /// container, 3 px margins and a 17 px scrollbar, blocks become 294 px wide without the
        /// scrollbar and 277 px with it. Blocks that already have the target width are left alone.
        /// </summary>
        public void AdjustControls()
        {
            lock (updatePdfLocker)
            {
                if (!itsTableContainer.VerticalScroll.Visible)
                {
                    foreach (ReportBlockView control in ItsReportBlocks)
                    {
                        int columnWidth = itsTableContainer.Width - control.Margin.Left - control.Margin.Right;
                        if (control.Width == columnWidth)
                        {
                            continue;
                        }
                        control.Width = columnWidth;
                    }
                    return;
                }

                foreach (ReportBlockView control in ItsReportBlocks)
                {
                    int columnWidth = itsTableContainer.Width - control.Margin.Left - control.Margin.Right - SystemInformation.VerticalScrollBarWidth;
                    if (control.Width == columnWidth)
                    {
                        continue;
                    }
                    control.Width = columnWidth;
                }
            }
        }

        /// <summary>
        /// Passed to CustomBlocksManager as its callback; deletes each given custom block through
        /// CustomBlocksManager.DeleteBlock and does nothing for an empty list.
        /// </summary>
        void ClearReport(List<CustomTextBlock> customBlocks)
        {
            if (customBlocks.Count <= 0)
                return;

            foreach (var block in customBlocks)
            {
                CustomBlocksManager.DeleteBlock(block);
            }
        }

        /// <summary>
        /// Asks for an export target in a dialog that starts in the user's documents folder and
        /// prompts before overwriting; on OK with a non-empty name, stores it in itsExportFileName
        /// and exports.
        /// </summary>
        void ExportReportAs()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.RestoreDirectory = true;
            dialog.DefaultExt = EmbeddedResourceTable.LookupString(10424);
            dialog.Filter = EmbeddedResourceTable.LookupString(10417);
            dialog.CheckPathExists = true;
            dialog.AddExtension = true;
            dialog.OverwritePrompt = true;

            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dialog.InitialDirectory = Path.GetFullPath(documentsPath);

            if (dialog.ShowDialog() == DialogResult.OK && dialog.FileName.Length > 0)
            {
                itsExportFileName = dialog.FileName;
                ExportReport();
            }
        }

        /// <summary>
        /// Writes the HTML for the current blocks to ItsPreviewFileName, then reloads the browser
        /// when one is attached; without a browser the file is still written.
        /// </summary>
        public void GeneratePreview()
        {
            HtmlGenerator.Generate(GetPreviewReportOutputArgsFromReportBlocks());
            if (ItsPreviewView != null)
            {
                ItsPreviewView.Navigate(ItsPreviewFileName, false);
            }
        }

        /// <summary>
        /// Chooses the output by the extension of itsExportFileName, compared case-sensitively with
        /// three looked-up strings; any other extension writes nothing. The listed file-system and
        /// security exceptions are shown in an information box, and other exceptions propagate.
        /// </summary>
        void ExportReport()
        {
            try
            {
                string extension = Path.GetExtension(itsExportFileName);

                if (extension == EmbeddedResourceTable.LookupString(10722))
                {
                    // The PDF is rendered from the preview HTML file, so the preview is
                    // regenerated first to match the current blocks.
                    GeneratePreview();
                    var pdfDocument = new HtmlToPdfDocument();
                    pdfDocument.GlobalSettings.ProduceOutline = false;
                    pdfDocument.GlobalSettings.DocumentTitle = EmbeddedResourceTable.LookupString(10605);
                    pdfDocument.GlobalSettings.PaperSize = PaperKind.Letter;
                    pdfDocument.GlobalSettings.Margins.All = ResourceTables.GetDouble(1);
                    pdfDocument.GlobalSettings.Margins.Unit = TuesPechkin.Unit.Centimeters;
                    ObjectSettings pageSettings = new ObjectSettings();
                    pageSettings.PageUrl = ItsPreviewFileName;
                    pdfDocument.Objects.Add(pageSettings);

                    // Building the converter deploys the embedded native toolset to a temp folder,
                    // so the instance is kept in the field and reused.
                    if (itsWkhtmltopdfConverter == null)
                    {
                        itsWkhtmltopdfConverter = new StandardConverter(
                            new PdfToolset(new WinAnyCPUEmbeddedDeployment(new TempFolderDeployment())));
                    }
                    // Convert returns the whole PDF as a byte array, and WriteAllBytes replaces
                    // any existing file at the target.
                    File.WriteAllBytes(itsExportFileName, itsWkhtmltopdfConverter.Convert(pdfDocument));
                }
                else if (extension == EmbeddedResourceTable.LookupString(10690))
                {
                    // Writes the HTML directly at the export path through
                    // GetHtmlReportOutputArgsFromReportBlocks, not through the preview file.
                    HtmlGenerator.Generate(GetHtmlReportOutputArgsFromReportBlocks());
                }
                else if (extension == EmbeddedResourceTable.LookupString(10649))
                {
                    // Regenerates the preview and copies it to the target, overwriting any
                    // existing file.
                    GeneratePreview();
                    File.Copy(ItsPreviewFileName, itsExportFileName, true);
                }
            }
            catch (PathTooLongException)
            {
                MessageBox.Show(this, EmbeddedResourceTable.LookupString(10623), EmbeddedResourceTable.LookupString(10500),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (DirectoryNotFoundException)
            {
                MessageBox.Show(this, EmbeddedResourceTable.LookupString(10512), EmbeddedResourceTable.LookupString(10500),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show(this, EmbeddedResourceTable.LookupString(10888), EmbeddedResourceTable.LookupString(10500),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show(this, EmbeddedResourceTable.LookupString(10815), EmbeddedResourceTable.LookupString(10500),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (NotSupportedException)
            {
                MessageBox.Show(this, EmbeddedResourceTable.LookupString(11043), EmbeddedResourceTable.LookupString(10500),
                     MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (SecurityException)
            {
                MessageBox.Show(this, EmbeddedResourceTable.LookupString(12267), EmbeddedResourceTable.LookupString(10500),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Both builders collect the view models in panel order. This one targets the export path
        /// and uses the title block's ReportTitle, while the preview builder below targets
        /// ItsPreviewFileName and uses its Title.
        /// </summary>
        ReportOutputArgs GetHtmlReportOutputArgsFromReportBlocks()
        {
            List<AbstractReportBlockViewModel> viewModels = ItsReportBlocks.Cast<ReportBlockView>().Select(view => view.GetAbstractViewModel()).ToList();
            return new ReportOutputArgs(Path.GetDirectoryName(itsExportFileName), Path.GetFileName(itsExportFileName), ItsTitlePageBlock.ReportTitle, viewModels);
        }

        ReportOutputArgs GetPreviewReportOutputArgsFromReportBlocks()
        {
            List<AbstractReportBlockViewModel> viewModels = ItsReportBlocks.Cast<ReportBlockView>().Select(view => view.GetAbstractViewModel()).ToList();
            return new ReportOutputArgs(Path.GetDirectoryName(ItsPreviewFileName), Path.GetFileName(ItsPreviewFileName), ItsTitlePageBlock.Title, viewModels);
        }

        #endregion

        #region Content Events

        /// <summary>
        /// Adds an image block from the properties dialog; nothing is added when the dialog leaves
        /// ViewModel null.
        /// </summary>
        void OnAddPicture(object sender, EventArgs e)
        {
            ImageBlockProperties properties = ImageProviderContainer.GetProperties();
            properties.ShowDialog();
            if (properties.ViewModel == null)
            {
                return;
            }
            AddTextBlock(properties.ViewModel);
        }

        /// <summary>
        /// Runs for every block added to or removed from the panel, so each change resizes the
        /// blocks, marks the report changed and regenerates the preview.
        /// </summary>
        internal void OnBlocksChanged(object sender, ControlEventArgs e)
        {
            AdjustControls();
            ItsReportChangedFlag = true;
            HandleAutoRefresh();
        }

        /// <summary>
        /// Fills the repainted area with a scheme colour, then for each block being dragged draws a
        /// dashed insertion line. A block whose area extended by 3 px above and below contains the
        /// drag point gets the line under it when the point is in its lower half, else above it.
        /// For a block at Y 100 with height 40, a drag at Y 125 is at least 120, so the line goes
        /// at 140 plus its bottom margin.
        /// </summary>
        internal void PaintBlockBorders(object sender, PaintEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(itsStyleProvider.Scheme.GridViewSelectedCellBorder), e.ClipRectangle);

            foreach (ReportBlockView control in ItsReportBlocks)
            {
                if (!control.IsDragging)
                    continue;

                Pen linePen = new Pen(itsStyleProvider.Scheme.CardBorder, ResourceTables.GetFloat(11));
                linePen.DashStyle = DashStyle.Dash;
                linePen.DashPattern = new float[] { ResourceTables.GetFloat(12), ResourceTables.GetFloat(13) };

                foreach (ReportBlockView block in ItsReportBlocks)
                {
                    if (control.DragLocation.Y <= block.Location.Y - 3)
                        continue;
                    if (control.DragLocation.Y >= block.Location.Y + block.Height + 3)
                        continue;

                    if (control.DragLocation.Y >= block.Location.Y + block.Height / 2)
                    {
                        e.Graphics.DrawLine(
                            linePen,
                            block.Margin.Left,
                            block.Location.Y + block.Height + block.Margin.Bottom,
                            ItsTableContainer.Width - block.Margin.Right,
                            block.Location.Y + block.Height + block.Margin.Bottom);
                    }
                    else
                    {
                        e.Graphics.DrawLine(
                            linePen,
                            block.Margin.Left,
                            block.Location.Y - block.Margin.Top,
                            ItsTableContainer.Width - block.Margin.Right,
                            block.Location.Y - block.Margin.Top);
                    }
                }

                // A drag point within 3 px of the panel's top also draws a line at Y 0, marking
                // insertion before the first block.
                if (control.DragLocation.Y < 3)
                {
                    e.Graphics.DrawLine(linePen, 3, 0, ItsTableContainer.Width - 3, 0);
                }

                // The outer loop only reaches here for a dragging block in the panel, so the panel
                // has at least one block and this index is valid.
                var lastBlock = ItsReportBlocks[ItsReportBlocks.Count - 1];
                int bottomY = lastBlock.Location.Y + lastBlock.Height;
                if (control.DragLocation.Y > bottomY)
                {
                    e.Graphics.DrawLine(linePen, 3, bottomY + 3, ItsTableContainer.Width - 3, bottomY + 3);
                }

                linePen.Dispose();
            }
        }

        /// <summary>
        /// The manager gets the stored blocks and ClearReport(List) as its delete callback; the
        /// using block disposes it after the modal dialog closes.
        /// </summary>
        void OnManageCustomBlocks(object sender, EventArgs e)
        {
            using (CustomBlocksManager customBlocksManager = new CustomBlocksManager(BlockRepository.GetCustomBlocks(), ClearReport))
            {
                customBlocksManager.ShowDialog(this);
            }
        }

        void OnAddCustomText(object sender, EventArgs e)
        {
            TextProperties textProperies = new TextProperties(TextPanelType.Custom);
            textProperies.ShowDialog();
            if (textProperies.ViewModel == null)
            {
                return;
            }
            AddTextBlock(textProperies.ViewModel);
        }

        /// <summary>
        /// Indexes below 3 are the fixed items, which have their own Click handlers; later block
        /// items carry a CustomTextBlock in their Tag, set by UpdateCustomBlockMenuItems.
        /// </summary>
        void CustomBlockMenuItem_Clicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (customBlocksToolStripMenuItem.DropDownItems.IndexOf(e.ClickedItem) < 3)
            {
                return;
            }
            AddTextBlock(new CustomTextReportBlockViewModel((CustomTextBlock)e.ClickedItem.Tag));
        }

        #endregion

        #region Open Save

        /// <summary>
        /// Shows a save dialog that starts in the documents folder. Returns silently on cancel, on
        /// an empty name, or when the lower-cased extension does not end with the default
        /// extension. On success it serializes the block view models, stores the path and extension
        /// for SaveReport, and clears the changed flag.
        /// </summary>
        void SaveReportAs()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.RestoreDirectory = true;
            dialog.DefaultExt = EmbeddedResourceTable.LookupString(8387);
            dialog.Filter = EmbeddedResourceTable.LookupString(8862);
            dialog.CheckPathExists = true;
            dialog.AddExtension = true;
            dialog.OverwritePrompt = true;

            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dialog.InitialDirectory = Path.GetFullPath(documentsPath);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            if (dialog.FileName.Length <= 0)
                return;

            string extension = Path.GetExtension(dialog.FileName);
            if (extension == null || !extension.ToLower().EndsWith(EmbeddedResourceTable.LookupString(8387)))
                return;

            ReportSerializer.Save(ItsReportBlocks.Cast<ReportBlockView>().Select(view => view.GetAbstractViewModel()).ToList(), dialog.FileName);
            SetHeaderTemplate(dialog.FileName);
            SetFooterTemplate(extension);
            ItsReportChangedFlag = false;
        }

        /// <summary>
        /// Only files whose extension ends with the expected string are loaded; any other file gets
        /// an information box naming it.
        /// </summary>
        void OpenReport()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.RestoreDirectory = true;
            dialog.DefaultExt = EmbeddedResourceTable.LookupString(8786);
            dialog.Filter = EmbeddedResourceTable.LookupString(8742);
            dialog.CheckPathExists = true;

            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            if (string.IsNullOrEmpty(dialog.FileName))
                return;

            string extension = Path.GetExtension(dialog.FileName);
            if (extension != null && extension.EndsWith(EmbeddedResourceTable.LookupString(8725)))
            {
                OpenReportFile(dialog.FileName);
                return;
            }

            MessageBox.Show(this, string.Format(EmbeddedResourceTable.LookupString(9197), Path.GetFileName(dialog.FileName)),
                EmbeddedResourceTable.LookupString(9163), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        void itsReflowPanel_Click(object sender, EventArgs e)
        {
            FocusTable();
        }

        /// <summary>
        /// Focuses the outer container only when the control is hosted in a form that can take
        /// focus.
        /// </summary>
        public void FocusTable()
        {
            Form parent = FindForm();
            if (parent != null)
            {
                if (parent.CanFocus)
                {
                    itsTableContainer.Focus();
                }
            }
        }

        /// <summary>
        /// Forgets the save path, extension and export target, empties the panel, adds a new title
        /// page and writes the preview. Once handlers are subscribed, adding the title block fires
        /// OnBlocksChanged, which sets the changed flag; Reset clears it afterwards.
        /// </summary>
        internal void CreateNewReport()
        {
            SetHeaderTemplate(null);
            SetFooterTemplate(null);
            itsExportFileName = null;
            ClearReport();
            AddTitlePageBlock();
            GeneratePreview();
        }

        /// <summary>
        /// Removes every block view and scrolls the outer container back to the top.
        /// </summary>
        public void ClearReport()
        {
            ItsReportBlocks.Clear();
            itsTableContainer.VerticalScroll.Value = itsTableContainer.VerticalScroll.Minimum;
        }

        /// <summary>
        /// The title view model is stored before the view is added, because the Add can trigger
        /// OnBlocksChanged and the preview reads ItsTitlePageBlock.
        /// </summary>
        void AddTitlePageBlock()
        {
            ItsTitlePageBlock = new TitlePageReportBlockViewModel();
            ItsReportBlocks.Add(ReportBlockFactory.GetReportBlockViewOfMatchingType(this, ItsTitlePageBlock, false));
            ItsFixedPanelCount = 1;
        }

        void NewReport_Click(object sender, EventArgs e)
        {
            TryToCreateNewReport();
        }

        /// <summary>
        /// Replaces the report only when CanCloseReport allows it.
        /// </summary>
        public void TryToCreateNewReport()
        {
            if (!CanCloseReport())
                return;

            CreateNewReport();
        }

        void OpenReport_Click(object sender, EventArgs e)
        {
            TryToOpenReport(string.Empty);
        }

        /// <summary>
        /// After CanCloseReport allows it, an empty name opens the file dialog and any other name
        /// is loaded directly.
        /// </summary>
        public void TryToOpenReport(string fileName)
        {
            if (!CanCloseReport())
                return;

            if (string.IsNullOrEmpty(fileName))
            {
                OpenReport();
                return;
            }
            OpenReportFile(fileName);
        }

        /// <summary>
        /// Loads with the import flag false, then regenerates the preview.
        /// </summary>
        void OpenReportFile(string filename)
        {
            ReportLoader.LoadReport(this, filename, false);
            HandleAutoRefresh();
        }

        /// <summary>
        /// Unlike OpenReport, the chosen file's extension is not checked here. Loads with the
        /// import flag true and marks the report changed, so a later close prompts to save.
        /// </summary>
        void ImportReport_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.RestoreDirectory = true;
            dialog.DefaultExt = EmbeddedResourceTable.LookupString(9171);
            dialog.Filter = EmbeddedResourceTable.LookupString(9134) + EmbeddedResourceTable.LookupString(9126) + EmbeddedResourceTable.LookupString(9116);
            dialog.CheckPathExists = true;

            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            ReportLoader.LoadReport(this, dialog.FileName, true);
            ItsReportChangedFlag = true;
            HandleAutoRefresh();
        }

        void itsSaveBtn_Click(object sender, EventArgs e)
        {
            SaveReport();
        }

        /// <summary>
        /// Writes to the path from the last Save As. With no stored path or extension, as after
        /// CreateNewReport, it runs Save As instead.
        /// </summary>
        void SaveReport()
        {
            if (string.IsNullOrEmpty(GetHeaderTemplate()) || string.IsNullOrEmpty(GetFooterTemplate()))
            {
                SaveReportAs();
                return;
            }

            ReportSerializer.Save(ItsReportBlocks.Cast<ReportBlockView>().Select(view => view.GetAbstractViewModel()).ToList(), GetHeaderTemplate());
            ItsReportChangedFlag = false;
        }

        void itsSaveAsBtn_Click(object sender, EventArgs e)
        {
            SaveReportAs();
        }

        void exportReport_Click(object sender, EventArgs e)
        {
            ExportReportAs();
        }

        /// <summary>
        /// Without unsaved changes it returns true at once. Otherwise it asks the user, runs
        /// SaveReport when a save is requested, and returns false only if the dialog was cancelled.
        /// The flag is then set to the negation: continuing clears it, cancelling keeps it set.
        /// </summary>
        public bool CanCloseReport()
        {
            bool canClose = true;
            if (ItsReportChangedFlag)
            {
                itsSaveReportOnCloseDialog.ShowDialog();
                if (itsSaveReportOnCloseDialog.SaveRequested)
                {
                    SaveReport();
                }
                canClose = !itsSaveReportOnCloseDialog.Cancelled;
            }
            ItsReportChangedFlag = !canClose;
            return canClose;
        }

        /// <summary>
        /// CreateNewReport can leave the changed flag set by the title block add, so it is cleared
        /// here.
        /// </summary>
        public void Reset()
        {
            CreateNewReport();
            ItsReportChangedFlag = false;
        }

        #endregion

        /// <summary>
        /// Disposes the designer components only on explicit disposal, then always disposes the
        /// base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar with the File and Add-to-report drop-downs and wires their handlers,
        /// nests the block panel itsReflowPanel in cell 0,0 of the scrolling itsTableContainer, and
        /// adds the container and toolbar to this control. Sizes, colours and texts come from
        /// ResourceTables and EmbeddedResourceTable lookups.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportBuilderSideBarView));
            folderBrowserDialog = new FolderBrowserDialog();
            tableLayoutPanel = new TableLayoutPanel();
            itsToolTip = new ToolTip(components);
            toolStripSeparator1 = new ToolStripSeparator();
            itsTableContainer = new FFTableLayoutPanel();
            itsReflowPanel = new FFTableLayoutPanel();
            itsToolStrip = new ToolStripIgnoreFocus();
            fileToolStripDropDownButton = new ToolStripDropDownButton();
            newReportToolStripMenuItem = new ToolStripMenuItem();
            openReportToolStripMenuItem = new ToolStripMenuItem();
            importReportToolStripMenuItem = new ToolStripMenuItem();
            fileToolStripSeparator1 = new ToolStripSeparator();
            saveReportToolStripMenuItem = new ToolStripMenuItem();
            saveReportAsToolStripMenuItem = new ToolStripMenuItem();
            fileToolStripSeparator2 = new ToolStripSeparator();
            exportReportToolStripMenuItem = new ToolStripMenuItem();
            addToReportToolStripDropDownButton = new ToolStripDropDownButton();
            reportViewsSeparator = new ToolStripSeparator();
            textBlocksSeparator = new ToolStripSeparator();
            standardTextToolStripMenuItem = new ToolStripMenuItem();
            boldItalicsTextToolStripMenuItem = new ToolStripMenuItem();
            itsHorizontalRuleToolStripMenuItem = new ToolStripMenuItem();
            leftIndentTextToolStripMenuItem = new ToolStripMenuItem();
            boldTextToolStripMenuItem = new ToolStripMenuItem();
            italicsToolStripMenuItem = new ToolStripMenuItem();
            customBlocksSeparator = new ToolStripSeparator();
            customBlocksToolStripMenuItem = new ToolStripMenuItem();
            newCustomTextToolStripMenuItem = new ToolStripMenuItem();
            addPictureToReportToolStripMenuItem = new ToolStripMenuItem();
            manageCustomBlocksToolStripMenuItem = new ToolStripMenuItem();
            customBlocksListSeparator = new ToolStripSeparator();
            itsTableContainer.SuspendLayout();
            itsToolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.AutoScroll = true;
            tableLayoutPanel.BackColor = Color.FromArgb(ResourceTables.GetInt(31), ResourceTables.GetInt(31), ResourceTables.GetInt(31));
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, ResourceTables.GetFloat(3)));
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Location = new Point(0, 0);
            tableLayoutPanel.Margin = new Padding(0);
            tableLayoutPanel.Name = EmbeddedResourceTable.LookupString(9064);
            tableLayoutPanel.RowCount = 1;
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, ResourceTables.GetFloat(3)));
            tableLayoutPanel.Size = new Size(ResourceTables.GetInt(33), ResourceTables.GetInt(34));
            tableLayoutPanel.TabIndex = 0;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = EmbeddedResourceTable.LookupString(9082);
            toolStripSeparator1.Size = new Size(6, 6);
            // 
            // itsTableContainer
            // 
            itsTableContainer.AutoScroll = true;
            itsTableContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            itsTableContainer.BackColor = Color.White;
            itsTableContainer.ColumnCount = 1;
            itsTableContainer.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, ResourceTables.GetFloat(14)));
            itsTableContainer.Controls.Add(itsReflowPanel, 0, 0);
            itsTableContainer.Dock = DockStyle.Fill;
            itsTableContainer.Location = new Point(0, ResourceTables.GetInt(67));
            itsTableContainer.Margin = new Padding(0);
            itsTableContainer.Name = EmbeddedResourceTable.LookupString(9030);
            itsTableContainer.RowCount = 1;
            itsTableContainer.RowStyles.Add(new RowStyle());
            itsTableContainer.Size = new Size(ResourceTables.GetInt(113), ResourceTables.GetInt(114));
            itsTableContainer.TabIndex = 6;
            // 
            // itsReflowPanel
            // 
            itsReflowPanel.AutoSize = true;
            itsReflowPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            itsReflowPanel.BackColor = Color.Transparent;
            itsReflowPanel.ColumnCount = 1;
            itsReflowPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, ResourceTables.GetFloat(15)));
            itsReflowPanel.Dock = DockStyle.Fill;
            itsReflowPanel.Location = new Point(0, 0);
            itsReflowPanel.Margin = new Padding(0);
            itsReflowPanel.Name = EmbeddedResourceTable.LookupString(9042);
            itsReflowPanel.RowCount = 1;
            itsReflowPanel.RowStyles.Add(new RowStyle());
            itsReflowPanel.Size = new Size(ResourceTables.GetInt(113), ResourceTables.GetInt(114));
            itsReflowPanel.TabIndex = 0;
            itsReflowPanel.Click += itsReflowPanel_Click;
            // 
            // itsToolStrip
            // 
            itsToolStrip.AutoSize = false;
            itsToolStrip.BackColor = Color.Transparent;
            itsToolStrip.BackgroundImage = (Image)resources.GetObject(EmbeddedResourceTable.LookupString(8995));
            itsToolStrip.BackgroundImageLayout = ImageLayout.Stretch;
            itsToolStrip.GripMargin = new Padding(0);
            itsToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            itsToolStrip.ImeMode = ImeMode.NoControl;
            itsToolStrip.Items.AddRange(new ToolStripItem[]
            {
                fileToolStripDropDownButton,
                addToReportToolStripDropDownButton
            });
            itsToolStrip.Location = new Point(0, 0);
            itsToolStrip.Name = EmbeddedResourceTable.LookupString(8961);
            itsToolStrip.Padding = new Padding(0);
            itsToolStrip.RightToLeft = RightToLeft.No;
            itsToolStrip.Size = new Size(ResourceTables.GetInt(113), ResourceTables.GetInt(67));
            itsToolStrip.TabIndex = 3;
            itsToolStrip.Text = EmbeddedResourceTable.LookupString(8983);
            // 
            // fileToolStripDropDownButton
            // 
            fileToolStripDropDownButton.Alignment = ToolStripItemAlignment.Right;
            fileToolStripDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            fileToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[]
            {
                newReportToolStripMenuItem,
                openReportToolStripMenuItem,
                importReportToolStripMenuItem,
                fileToolStripSeparator1,
                saveReportToolStripMenuItem,
                saveReportAsToolStripMenuItem,
                fileToolStripSeparator2,
                exportReportToolStripMenuItem
            });
            fileToolStripDropDownButton.ImageScaling = ToolStripItemImageScaling.None;
            fileToolStripDropDownButton.ImageTransparentColor = Color.Magenta;
            fileToolStripDropDownButton.Name = EmbeddedResourceTable.LookupString(9448);
            fileToolStripDropDownButton.Size = new Size(ResourceTables.GetInt(41), ResourceTables.GetInt(115));
            fileToolStripDropDownButton.Text = EmbeddedResourceTable.LookupString(9470);
            fileToolStripDropDownButton.ToolTipText = EmbeddedResourceTable.LookupString(9409);
            // 
            // newReportToolStripMenuItem
            // 
            newReportToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(9385);
            newReportToolStripMenuItem.Size = new Size(ResourceTables.GetInt(116), 22);
            newReportToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(9394);
            newReportToolStripMenuItem.Click += NewReport_Click;
            // 
            // openReportToolStripMenuItem
            // 
            openReportToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(9351);
            openReportToolStripMenuItem.Size = new Size(ResourceTables.GetInt(116), 22);
            openReportToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(9325);
            openReportToolStripMenuItem.Click += OpenReport_Click;
            // 
            // importReportToolStripMenuItem
            // 
            importReportToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(9317);
            importReportToolStripMenuItem.Size = new Size(ResourceTables.GetInt(116), 22);
            importReportToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(9293);
            importReportToolStripMenuItem.Click += ImportReport_Click;
            // 
            // fileToolStripSeparator1
            // 
            fileToolStripSeparator1.Name = EmbeddedResourceTable.LookupString(9287);
            fileToolStripSeparator1.Size = new Size(ResourceTables.GetInt(117), 6);
            // 
            // saveReportToolStripMenuItem
            // 
            saveReportToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(9299);
            saveReportToolStripMenuItem.Size = new Size(ResourceTables.GetInt(116), 22);
            saveReportToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(9271);
            saveReportToolStripMenuItem.Click += itsSaveBtn_Click;
            // 
            // saveReportAsToolStripMenuItem
            // 
            saveReportAsToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(9227);
            saveReportAsToolStripMenuItem.Size = new Size(ResourceTables.GetInt(116), 22);
            saveReportAsToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(9705);
            saveReportAsToolStripMenuItem.Click += itsSaveAsBtn_Click;
            // 
            // fileToolStripSeparator2
            // 
            fileToolStripSeparator2.Name = EmbeddedResourceTable.LookupString(9723);
            fileToolStripSeparator2.Size = new Size(ResourceTables.GetInt(117), 6);
            // 
            // exportReportToolStripMenuItem
            // 
            exportReportToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(9671);
            exportReportToolStripMenuItem.Size = new Size(ResourceTables.GetInt(116), 22);
            exportReportToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(9647);
            exportReportToolStripMenuItem.Click += exportReport_Click;
            // 
            // addToReportToolStripDropDownButton
            // 
            addToReportToolStripDropDownButton.Alignment = ToolStripItemAlignment.Right;
            addToReportToolStripDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            addToReportToolStripDropDownButton.ImageScaling = ToolStripItemImageScaling.None;
            addToReportToolStripDropDownButton.ImageTransparentColor = Color.Magenta;
            addToReportToolStripDropDownButton.Name = EmbeddedResourceTable.LookupString(9636);
            addToReportToolStripDropDownButton.Size = new Size(ResourceTables.GetInt(41), ResourceTables.GetInt(115));
            addToReportToolStripDropDownButton.ToolTipText = EmbeddedResourceTable.LookupString(9649);
            // 
            // reportViewsSeparator
            // 
            reportViewsSeparator.Name = EmbeddedResourceTable.LookupString(9625);
            reportViewsSeparator.Size = new Size(ResourceTables.GetInt(118), 6);
            // 
            // textBlocksSeparator
            // 
            textBlocksSeparator.Name = EmbeddedResourceTable.LookupString(9550);
            textBlocksSeparator.Size = new Size(ResourceTables.GetInt(118), 6);
            // 
            // boldItalicsTextToolStripMenuItem
            // 
            boldItalicsTextToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(9513);
            boldItalicsTextToolStripMenuItem.Size = new Size(ResourceTables.GetInt(49), 22);
            boldItalicsTextToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(9982);
            boldItalicsTextToolStripMenuItem.Click += TextPanelMenuItem_Click;
            // 
            // itsHorizontalRuleToolStripMenuItem
            // 
            itsHorizontalRuleToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(9933);
            itsHorizontalRuleToolStripMenuItem.Size = new Size(ResourceTables.GetInt(49), 22);
            itsHorizontalRuleToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(9900);
            itsHorizontalRuleToolStripMenuItem.Click += itsHorizontalRuleBtn_Click;
            // 
            // standardTextToolStripMenuItem
            // 
            standardTextToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(10123);
            standardTextToolStripMenuItem.Size = new Size(ResourceTables.GetInt(49), 22);
            standardTextToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(10052);
            standardTextToolStripMenuItem.Click += TextPanelMenuItem_Click;
            // 
            // leftIndentTextToolStripMenuItem
            // 
            leftIndentTextToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(10021);
            leftIndentTextToolStripMenuItem.Size = new Size(ResourceTables.GetInt(49), 22);
            leftIndentTextToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(10005);
            leftIndentTextToolStripMenuItem.Click += TextPanelMenuItem_Click;
            // 
            // boldTextToolStripMenuItem
            // 
            boldTextToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(6393);
            boldTextToolStripMenuItem.Size = new Size(ResourceTables.GetInt(49), 22);
            boldTextToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(6284);
            boldTextToolStripMenuItem.Click += TextPanelMenuItem_Click;
            // 
            // italicsToolStripMenuItem
            // 
            italicsToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(6248);
            italicsToolStripMenuItem.Size = new Size(ResourceTables.GetInt(49), 22);
            italicsToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(6219);
            italicsToolStripMenuItem.Click += TextPanelMenuItem_Click;
            // 
            // customBlocksSeparator
            // 
            customBlocksSeparator.Name = EmbeddedResourceTable.LookupString(6652);
            customBlocksSeparator.Size = new Size(ResourceTables.GetInt(118), 6);
            // 
            // customBlocksToolStripMenuItem
            // 
            customBlocksToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                newCustomTextToolStripMenuItem,
                addPictureToReportToolStripMenuItem,
                manageCustomBlocksToolStripMenuItem
            });
            customBlocksToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(6583);
            customBlocksToolStripMenuItem.Size = new Size(ResourceTables.GetInt(49), 22);
            customBlocksToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(6531);
            customBlocksToolStripMenuItem.DropDownItemClicked += CustomBlockMenuItem_Clicked;
            // 
            // newCustomTextToolStripMenuItem
            // 
            newCustomTextToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(6550);
            newCustomTextToolStripMenuItem.Size = new Size(ResourceTables.GetInt(25), 22);
            newCustomTextToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(6525);
            newCustomTextToolStripMenuItem.Click += OnAddCustomText;
            // 
            // addPictureToReportToolStripMenuItem
            // 
            addPictureToReportToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(6514);
            addPictureToReportToolStripMenuItem.Size = new Size(ResourceTables.GetInt(25), 22);
            addPictureToReportToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(6488);
            addPictureToReportToolStripMenuItem.Click += OnAddPicture;
            // 
            // manageCustomBlocksToolStripMenuItem
            // 
            manageCustomBlocksToolStripMenuItem.Name = EmbeddedResourceTable.LookupString(6440);
            manageCustomBlocksToolStripMenuItem.Size = new Size(ResourceTables.GetInt(25), 22);
            manageCustomBlocksToolStripMenuItem.Text = EmbeddedResourceTable.LookupString(6413);
            manageCustomBlocksToolStripMenuItem.Click += OnManageCustomBlocks;
            // 
            // customBlocksListSeparator
            // 
            customBlocksListSeparator.Name = EmbeddedResourceTable.LookupString(6424);
            customBlocksListSeparator.Size = new Size(ResourceTables.GetInt(110), 6);
            // 
            // ReportBuilderSideBarView
            // 
            AutoScaleDimensions = new SizeF(ResourceTables.GetFloat(7), ResourceTables.GetFloat(8));
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(itsTableContainer);
            Controls.Add(itsToolStrip);
            Name = EmbeddedResourceTable.LookupString(6884);
            Size = new Size(ResourceTables.GetInt(113), ResourceTables.GetInt(119));
            itsTableContainer.ResumeLayout(false);
            itsTableContainer.PerformLayout();
            itsToolStrip.ResumeLayout(false);
            itsToolStrip.PerformLayout();
            ResumeLayout(false);
        }
    }
}

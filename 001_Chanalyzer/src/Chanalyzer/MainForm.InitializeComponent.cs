/*
 * Creates and configures the form's menus, status strip, panels and hosted views, attaching their
 * event handlers while layout stays suspended.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Chanalyzer
{
    public partial class MainForm : Form
    {
        private ToolStripMenuItem openMenuItem;
        private ToolStripMenuItem helpRootMenuItem;

        private void InitializeComponent()
        {
            components = new Container();
            statusStrip = new StatusStrip();
            connectedDevicesLabel = new ToolStripStatusLabel();
            secondaryStatusLabel = new ToolStripStatusLabel();
            tertiaryStatusLabel = new ToolStripStatusLabel();
            signalStatusLabel = new ToolStripStatusLabel();
            timeStatusLabel = new ToolStripStatusLabel();
            menuImageList = new ImageList(components);
            menuStrip = new MenuStrip();
            statusLabel = new Label();
            connectionStatusLabel = new Label();
            toolStrip = new ToolStrip();
            toolStripLabel = new ToolStripLabel();
            recentMenuItem = new ToolStripMenuItem();
            openMenuItem = new ToolStripMenuItem();
            diagnosticsMenuItem = new ToolStripMenuItem();
            saveMenuItem = new ToolStripMenuItem();
            deviceMenuSeparatorTwo = new ToolStripSeparator();
            savedSessionsMenuItem = new ToolStripMenuItem();
            deviceMenuSeparatorOne = new ToolStripSeparator();
            channelMenuItem = new ToolStripMenuItem();
            autoSaveMenuItem = new ToolStripMenuItem();
            deviceMenuItem = new ToolStripMenuItem();
            dataMenu = new ToolStripMenuItem();
            rightFrequencyMenuItem = new ToolStripMenuItem();
            peakFrequencyMenuItem = new ToolStripMenuItem();
            centerFrequencyMenuItem = new ToolStripMenuItem();
            leftFrequencyMenuItem = new ToolStripMenuItem();
            stepFrequencyMenuItem = new ToolStripMenuItem();
            pauseMenuItem = new ToolStripMenuItem();
            resumeMenuItem = new ToolStripMenuItem();
            exportMenuItem2 = new ToolStripMenuItem();
            spectrumMenuItem = new ToolStripMenuItem();
            accessPointMenuItem = new ToolStripMenuItem();
            showLegendMenuItem = new ToolStripMenuItem();
            showGridMenuItem = new ToolStripMenuItem();
            viewMenuSeparator = new ToolStripSeparator();
            preferencesMenuItem = new ToolStripMenuItem();
            optionsMenuItem = new ToolStripMenuItem();
            exitMenuItem = new ToolStripMenuItem();
            aboutMenuItem = new ToolStripMenuItem();
            band24MenuItem = new ToolStripMenuItem();
            supportMenuItem = new ToolStripMenuItem();
            advancedMenuItem = new ToolStripMenuItem();
            dataModelMenuItem = new ToolStripMenuItem();
            band5MenuItem = new ToolStripMenuItem();
            darkThemeMenuItem = new ToolStripMenuItem();
            autoRefreshMenuItem = new ToolStripMenuItem();
            deviceMenu = new ToolStripMenuItem();
            primaryMenuItem = new ToolStripMenuItem();
            startMenuItem = new ToolStripMenuItem();
            wifiAdapterMenuItem = new ToolStripMenuItem();
            lowerMenuSeparator = new ToolStripSeparator();
            fileMenuItem2 = new ToolStripMenuItem();
            helpRootMenuItem = new ToolStripMenuItem();
            captureMenuItem = new ToolStripMenuItem();
            recentMenuSeparatorTwo = new ToolStripSeparator();
            viewMenuItem = new ToolStripMenuItem();
            helpMenuItem = new ToolStripMenuItem();
            toolsMenuItem = new ToolStripMenuItem();
            fileMenuItem = new ToolStripMenuItem();
            recentMenuSeparatorOne = new ToolStripSeparator();
            displayMenuItem = new ToolStripMenuItem();
            compareMenuItem = new ToolStripMenuItem();
            reportMenuItem = new ToolStripMenuItem();
            devicePanel = new Panel();
            headerPanel = new Panel();
            splitContainer = new RalnoVan.View.GripSplitContainer();
            tabControl = SharedHolder561.dot(eventAggregator);
            contentPanel = new Panel();
            sessionNameBar = SharedHolder562.dov();
            sessionNameBarAlt = SharedHolder562.dov();
            rightPanel = new Panel();
            leftPanel = new Panel();
            actionButton = new Button();
            contextMenuStrip = new ContextMenuStrip(components);
            closeTabMenuItem = new ToolStripMenuItem();
            trialMenuBar = SharedHolder565.dpb();
            trialButton = new Button();
            analysisMenuItem = new ToolStripMenuItem();
            exportMenuItem = new ToolStripMenuItem();
            sessionManagerView = SharedHolder566.dpd();
            chartElementHost = new ElementHost();
            summaryHost = new ElementHost();
            graphHost = new ElementHost();
            elementHost = new ElementHost();
            statusStrip.SuspendLayout();
            menuStrip.SuspendLayout();
            devicePanel.SuspendLayout();
            headerPanel.SuspendLayout();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            tabControl.SuspendLayout();
            contentPanel.SuspendLayout();
            contextMenuStrip.SuspendLayout();
            rightPanel.SuspendLayout();
            leftPanel.SuspendLayout();
            waterfallPlaybackView.SuspendLayout();
            secondaryWaterfallPlaybackView.SuspendLayout();
            densityView.SuspendLayout();
            SuspendLayout();

            elementHost.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            elementHost.Location = new Point(EmbeddedResources.GetInt32Value(28), EmbeddedResources.GetInt32Value(29));
            elementHost.AutoSize = true;

            chartElementHost.Dock = DockStyle.Fill;
            chartElementHost.Child = GetNetworksGraphView();
            chartElementHost.Name = SharedHolder233.cpm();

            summaryHost.Dock = DockStyle.Fill;
            summaryHost.Child = new WindowsFormsHost { Child = GetChannelTableView() };
            summaryHost.Name = SharedHolder235.cpq();

            graphHost.Dock = DockStyle.Fill;
            graphHost.Child = GetCaptureRoomSnapshotView();
            graphHost.Name = SharedHolder572.dpp();

            sessionNameBar.Dock = DockStyle.Bottom;
            SharedHolder573.dpr(sessionNameBar, false);
            SharedHolder574.dpt(sessionNameBar, false);
            sessionNameBar.Padding = new Padding(EmbeddedResources.GetInt32Value(5), 3, 8, 0);

            sessionNameBarAlt.Dock = DockStyle.Bottom;
            SharedHolder573.dpr(sessionNameBarAlt, false);
            SharedHolder574.dpt(sessionNameBarAlt, false);
            sessionNameBarAlt.Padding = new Padding(0, 3, 0, 0);

            waterfallPlaybackView.AccessibleRole = AccessibleRole.None;
            waterfallPlaybackView.BackColor = SharedHolder020.bzc();
            SharedHolder577.dpz(waterfallPlaybackView, SharedHolder576.dpx());
            SharedHolder578.dqb(waterfallPlaybackView, false);
            waterfallPlaybackView.Dock = DockStyle.Fill;
            waterfallPlaybackView.Font = new Font(StringResources.LookupString(36096), EmbeddedResources.GetSingleValue(3), FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            waterfallPlaybackView.ForeColor = Color.FromArgb(10, 10, 10);
            waterfallPlaybackView.Margin = new Padding(0);
            waterfallPlaybackView.Name = StringResources.LookupString(36119);
            waterfallPlaybackView.Padding = new Padding(1, 6, EmbeddedResources.GetInt32Value(30), 0);
            waterfallPlaybackView.AutoSize = true;
            waterfallPlaybackView.TabIndex = 3;

            secondaryWaterfallPlaybackView.AccessibleRole = AccessibleRole.None;
            secondaryWaterfallPlaybackView.BackColor = SharedHolder020.bzc();
            SharedHolder577.dpz(secondaryWaterfallPlaybackView, SharedHolder576.dpx());
            SharedHolder578.dqb(secondaryWaterfallPlaybackView, false);
            secondaryWaterfallPlaybackView.Dock = DockStyle.Fill;
            secondaryWaterfallPlaybackView.Font = new Font(StringResources.LookupString(36096), EmbeddedResources.GetSingleValue(3), FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            secondaryWaterfallPlaybackView.ForeColor = Color.FromArgb(10, 10, 10);
            secondaryWaterfallPlaybackView.Margin = new Padding(0);
            secondaryWaterfallPlaybackView.Name = StringResources.LookupString(36146);
            secondaryWaterfallPlaybackView.Padding = new Padding(6, 6, 2, 0);
            secondaryWaterfallPlaybackView.AutoSize = true;
            secondaryWaterfallPlaybackView.TabIndex = 3;

            statusStrip.AllowMerge = false;
            statusStrip.AutoSize = true;
            statusStrip.BackColor = Color.FromArgb(EmbeddedResources.GetInt32Value(31), EmbeddedResources.GetInt32Value(31), EmbeddedResources.GetInt32Value(31));
            statusStrip.BackgroundImageLayout = ImageLayout.None;
            statusStrip.ForeColor = SharedHolder020.bzc();
            statusStrip.Items.AddRange(new ToolStripItem[]
            {
                connectedDevicesLabel,
                secondaryStatusLabel,
                tertiaryStatusLabel,
                signalStatusLabel,
                timeStatusLabel
            });
            statusStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            statusStrip.Location = new Point(0, EmbeddedResources.GetInt32Value(32));
            statusStrip.Name = StringResources.LookupString(36307);
            statusStrip.RenderMode = ToolStripRenderMode.System;
            statusStrip.Size = new Size(EmbeddedResources.GetInt32Value(33), EmbeddedResources.GetInt32Value(34));
            statusStrip.SizingGrip = false;
            statusStrip.TabIndex = 0;
            statusStrip.Text = StringResources.LookupString(36307);

            connectedDevicesLabel.Name = StringResources.LookupString(36319);
            connectedDevicesLabel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            connectedDevicesLabel.Font = new Font(StringResources.LookupString(36096), EmbeddedResources.GetSingleValue(4), FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            SharedHolder589.dqx(connectedDevicesLabel, new Padding(0, 0, 0, 1));

            secondaryStatusLabel.DisplayStyle = ToolStripItemDisplayStyle.Image;
            secondaryStatusLabel.ImageScaling = ToolStripItemImageScaling.SizeToFit;
            secondaryStatusLabel.Name = StringResources.LookupString(36347);
            SharedHolder589.dqx(secondaryStatusLabel, new Padding(5, 0, 0, 0));

            tertiaryStatusLabel.AccessibleRole = (AccessibleRole)EmbeddedResources.GetInt32Value(35);
            tertiaryStatusLabel.BackgroundImageLayout = ImageLayout.None;
            tertiaryStatusLabel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tertiaryStatusLabel.Overflow = ToolStripItemOverflow.Never;
            tertiaryStatusLabel.Name = StringResources.LookupString(36247);
            tertiaryStatusLabel.Font = new Font(StringResources.LookupString(36096), EmbeddedResources.GetSingleValue(4), FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            SharedHolder589.dqx(tertiaryStatusLabel, new Padding(0, 0, 0, 1));

            signalStatusLabel.DisplayStyle = ToolStripItemDisplayStyle.Image;
            signalStatusLabel.ImageScaling = ToolStripItemImageScaling.SizeToFit;
            signalStatusLabel.Name = StringResources.LookupString(36271);
            SharedHolder589.dqx(signalStatusLabel, new Padding(5, 0, 0, 0));

            timeStatusLabel.AccessibleRole = (AccessibleRole)EmbeddedResources.GetInt32Value(35);
            timeStatusLabel.BackgroundImageLayout = ImageLayout.None;
            timeStatusLabel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            timeStatusLabel.Overflow = ToolStripItemOverflow.Never;
            timeStatusLabel.Name = StringResources.LookupString(35912);
            timeStatusLabel.Font = new Font(StringResources.LookupString(36096), EmbeddedResources.GetSingleValue(4), FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            SharedHolder589.dqx(timeStatusLabel, new Padding(0, 0, 0, 1));

            menuImageList.ColorDepth = ColorDepth.Depth8Bit;
            menuImageList.ImageSize = new Size(EmbeddedResources.GetInt32Value(6), EmbeddedResources.GetInt32Value(6));
            menuImageList.TransparentColor = SharedHolder596.drl();

            menuStrip.Items.AddRange(new ToolStripItem[]
            {
                recentMenuItem,
                dataMenu,
                deviceMenu,
                wifiAdapterMenuItem,
                accessPointMenuItem,
                pauseMenuItem,
                helpRootMenuItem
            });
            menuStrip.Location = new Point(0, 0);
            menuStrip.Name = StringResources.LookupString(35934);
            menuStrip.Size = new Size(EmbeddedResources.GetInt32Value(33), EmbeddedResources.GetInt32Value(29));
            menuStrip.TabIndex = 1;
            menuStrip.Text = StringResources.LookupString(35956);

            recentMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                openMenuItem,
                diagnosticsMenuItem,
                channelMenuItem,
                saveMenuItem,
                deviceMenuSeparatorTwo,
                savedSessionsMenuItem,
                deviceMenuSeparatorOne,
                autoSaveMenuItem,
                deviceMenuItem
            });
            recentMenuItem.Name = StringResources.LookupString(35963);
            recentMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(36), EmbeddedResources.GetInt32Value(11));
            recentMenuItem.Text = StringResources.LookupString(35857);

            openMenuItem.Name = StringResources.LookupString(35860);
            openMenuItem.ShortcutKeys = (Keys)EmbeddedResources.GetInt32Value(37);
            openMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(38), EmbeddedResources.GetInt32Value(34));
            openMenuItem.Text = StringResources.LookupString(35882);
            openMenuItem.Click += new EventHandler(OnOpenFileClicked);

            channelMenuItem.Name = StringResources.LookupString(35890);
            channelMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(39), EmbeddedResources.GetInt32Value(34));
            channelMenuItem.Text = StringResources.LookupString(36042);
            channelMenuItem.Click += new EventHandler(OnExportClicked);

            diagnosticsMenuItem.Name = StringResources.LookupString(36055);
            diagnosticsMenuItem.ShortcutKeys = (Keys)EmbeddedResources.GetInt32Value(40);
            diagnosticsMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(39), EmbeddedResources.GetInt32Value(34));
            diagnosticsMenuItem.Text = StringResources.LookupString(36077);
            diagnosticsMenuItem.Click += new EventHandler(OnSaveClicked);

            saveMenuItem.Name = StringResources.LookupString(36080);
            saveMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(38), EmbeddedResources.GetInt32Value(34));
            saveMenuItem.Text = StringResources.LookupString(35970);
            saveMenuItem.Click += new EventHandler(ExportReport);

            deviceMenuSeparatorTwo.Name = StringResources.LookupString(35988);
            deviceMenuSeparatorTwo.Size = new Size(EmbeddedResources.GetInt32Value(41), 6);

            savedSessionsMenuItem.Enabled = false;
            savedSessionsMenuItem.Name = StringResources.LookupString(36026);
            savedSessionsMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(38), EmbeddedResources.GetInt32Value(34));
            savedSessionsMenuItem.Text = StringResources.LookupString(36697);
            savedSessionsMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(OnMenuItemClicked);

            deviceMenuSeparatorOne.Name = StringResources.LookupString(36708);
            deviceMenuSeparatorOne.Size = new Size(EmbeddedResources.GetInt32Value(41), 6);

            autoSaveMenuItem.Checked = InstanceHolder001.drx(Holder100.bsc());
            autoSaveMenuItem.Name = StringResources.LookupString(36613);
            autoSaveMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(38), EmbeddedResources.GetInt32Value(34));
            autoSaveMenuItem.Text = StringResources.LookupString(36641);
            autoSaveMenuItem.Click += new EventHandler(OnAutoSaveToggled);

            deviceMenuItem.Name = StringResources.LookupString(36664);
            deviceMenuItem.ShortcutKeys = (Keys)EmbeddedResources.GetInt32Value(42);
            deviceMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(38), EmbeddedResources.GetInt32Value(34));
            deviceMenuItem.Text = StringResources.LookupString(36814);
            deviceMenuItem.Click += new EventHandler(OnFormLoad);

            dataMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                rightFrequencyMenuItem,
                peakFrequencyMenuItem,
                centerFrequencyMenuItem,
                leftFrequencyMenuItem,
                stepFrequencyMenuItem,
                darkThemeMenuItem,
                autoRefreshMenuItem
            });
            dataMenu.Name = StringResources.LookupString(36821);
            dataMenu.Size = new Size(EmbeddedResources.GetInt32Value(43), EmbeddedResources.GetInt32Value(11));
            dataMenu.Text = StringResources.LookupString(36843);

            rightFrequencyMenuItem.Name = StringResources.LookupString(36846);
            rightFrequencyMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(34));
            rightFrequencyMenuItem.Text = StringResources.LookupString(36757);
            rightFrequencyMenuItem.Click += new EventHandler(OnXAxisStyle17Click);

            peakFrequencyMenuItem.Name = StringResources.LookupString(36774);
            peakFrequencyMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(34));
            peakFrequencyMenuItem.Text = StringResources.LookupString(36431);
            peakFrequencyMenuItem.Click += new EventHandler(OnXAxisStyle10Click);

            centerFrequencyMenuItem.Checked = true;
            centerFrequencyMenuItem.CheckState = CheckState.Checked;
            centerFrequencyMenuItem.Enabled = false;
            centerFrequencyMenuItem.Name = StringResources.LookupString(36453);
            centerFrequencyMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(34));
            centerFrequencyMenuItem.Text = StringResources.LookupString(36357);
            centerFrequencyMenuItem.Click += new EventHandler(OnXAxisStyle0Click);

            leftFrequencyMenuItem.Name = StringResources.LookupString(36367);
            leftFrequencyMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(34));
            leftFrequencyMenuItem.Text = StringResources.LookupString(36400);
            leftFrequencyMenuItem.Click += new EventHandler(OnXAxisStyle2Click);

            stepFrequencyMenuItem.Name = StringResources.LookupString(36545);
            stepFrequencyMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(34));
            stepFrequencyMenuItem.Text = StringResources.LookupString(36579);
            stepFrequencyMenuItem.Click += new EventHandler(OnXAxisStyle16Click);

            darkThemeMenuItem.Checked = true;
            darkThemeMenuItem.CheckOnClick = true;
            darkThemeMenuItem.CheckState = CheckState.Unchecked;
            darkThemeMenuItem.Name = StringResources.LookupString(36595);
            darkThemeMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(34));
            darkThemeMenuItem.Text = StringResources.LookupString(36492);
            darkThemeMenuItem.Click += new EventHandler(OnColorSchemeClicked);

            autoRefreshMenuItem.Checked = InstanceHolder003.dsb(Holder100.bsc());
            autoRefreshMenuItem.CheckOnClick = true;
            autoRefreshMenuItem.CheckState = autoRefreshMenuItem.Checked ? CheckState.Checked : CheckState.Unchecked;
            autoRefreshMenuItem.Name = StringResources.LookupString(36502);
            autoRefreshMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(34));
            SharedHolder255.cre(autoRefreshMenuItem, true);
            autoRefreshMenuItem.Text = StringResources.LookupString(36534);
            autoRefreshMenuItem.Click += new EventHandler(OnRefreshRequested);

            deviceMenu.Enabled = false;
            deviceMenu.Name = StringResources.LookupString(33101);
            deviceMenu.Size = new Size(EmbeddedResources.GetInt32Value(45), EmbeddedResources.GetInt32Value(11));
            deviceMenu.Text = StringResources.LookupString(33122);
            deviceMenu.DropDownItemClicked += new ToolStripItemClickedEventHandler(OnSessionMenuItemClicked);

            primaryMenuItem.Name = StringResources.LookupString(33131);
            primaryMenuItem.ShortcutKeys = (Keys)EmbeddedResources.GetInt32Value(46);
            primaryMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(47), EmbeddedResources.GetInt32Value(34));
            primaryMenuItem.Text = StringResources.LookupString(33026);
            primaryMenuItem.Click += new EventHandler(OnTabMenuOpened);

            startMenuItem.Name = StringResources.LookupString(33037);
            startMenuItem.ShortcutKeys = (Keys)EmbeddedResources.GetInt32Value(48);
            startMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(47), EmbeddedResources.GetInt32Value(34));
            startMenuItem.Text = StringResources.LookupString(33064);
            startMenuItem.Click += new EventHandler(OnTabMenuOpened);

            wifiAdapterMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            wifiAdapterMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                lowerMenuSeparator,
                fileMenuItem2
            });
            wifiAdapterMenuItem.Name = StringResources.LookupString(33079);
            wifiAdapterMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(49), EmbeddedResources.GetInt32Value(11));
            wifiAdapterMenuItem.Text = StringResources.LookupString(33229);
            wifiAdapterMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(OnDeviceMenuItemClicked);

            lowerMenuSeparator.Name = StringResources.LookupString(33235);
            lowerMenuSeparator.Size = new Size(EmbeddedResources.GetInt32Value(50), 6);

            fileMenuItem2.Name = StringResources.LookupString(33260);
            fileMenuItem2.Size = new Size(EmbeddedResources.GetInt32Value(51), EmbeddedResources.GetInt32Value(34));
            fileMenuItem2.Text = StringResources.LookupString(33164);

            pauseMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                resumeMenuItem,
                exportMenuItem2,
                spectrumMenuItem
            });
            pauseMenuItem.Name = StringResources.LookupString(33182);
            pauseMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(34));
            pauseMenuItem.Text = SharedHolder349.cyl(StringResources.LookupString(33207));
            pauseMenuItem.Click += new EventHandler(UpdateToggleMenuState);

            resumeMenuItem.Name = StringResources.LookupString(33212);
            resumeMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            resumeMenuItem.Text = SharedHolder349.cyl(StringResources.LookupString(32850));
            resumeMenuItem.Tag = SharedHolder385.dbf();
            resumeMenuItem.Click += new EventHandler(OnRangeSelectorClicked);

            exportMenuItem2.Name = StringResources.LookupString(32867);
            exportMenuItem2.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            exportMenuItem2.Text = SharedHolder349.cyl(StringResources.LookupString(32769));
            exportMenuItem2.Tag = SharedHolder388.dbl();
            exportMenuItem2.Click += new EventHandler(OnRangeSelectorClicked);

            spectrumMenuItem.Name = StringResources.LookupString(32790);
            spectrumMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            spectrumMenuItem.Text = SharedHolder349.cyl(StringResources.LookupString(32818));
            spectrumMenuItem.Tag = SharedHolder389.dbn();
            spectrumMenuItem.Click += new EventHandler(OnRangeSelectorClicked);

            accessPointMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                showLegendMenuItem,
                showGridMenuItem,
                viewMenuSeparator,
                preferencesMenuItem,
                optionsMenuItem,
                exitMenuItem,
                aboutMenuItem,
                band24MenuItem,
                band5MenuItem,
                supportMenuItem,
                advancedMenuItem,
                dataModelMenuItem
            });
            accessPointMenuItem.Name = StringResources.LookupString(32964);
            accessPointMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(34));
            accessPointMenuItem.Text = StringResources.LookupString(32997);

            showLegendMenuItem.Name = StringResources.LookupString(33010);
            showLegendMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            showLegendMenuItem.Text = StringResources.LookupString(32900);
            showLegendMenuItem.Click += new EventHandler(OnCreateNewReportClicked);

            showGridMenuItem.Name = StringResources.LookupString(32913);
            showGridMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            showGridMenuItem.Text = StringResources.LookupString(32930);
            showGridMenuItem.Click += new EventHandler(OnClearFilterClicked);

            viewMenuSeparator.Name = StringResources.LookupString(32942);
            viewMenuSeparator.Size = new Size(EmbeddedResources.GetInt32Value(54), 6);

            preferencesMenuItem.Name = StringResources.LookupString(33618);
            preferencesMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            preferencesMenuItem.Text = StringResources.LookupString(33641);
            preferencesMenuItem.Tag = InstanceHolder004.dsd();
            preferencesMenuItem.Click += new EventHandler(OnAddReportBlockClicked);

            optionsMenuItem.Name = StringResources.LookupString(33654);
            optionsMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            optionsMenuItem.Text = StringResources.LookupString(33550);
            optionsMenuItem.Tag = SharedHolder228.cpc();
            optionsMenuItem.Click += new EventHandler(OnAddReportBlockClicked);

            exitMenuItem.Name = StringResources.LookupString(33568);
            exitMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            exitMenuItem.Text = StringResources.LookupString(33594);
            exitMenuItem.Tag = SharedHolder230.cpg();
            exitMenuItem.Click += new EventHandler(OnAddReportBlockClicked);

            aboutMenuItem.Name = StringResources.LookupString(33742);
            aboutMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            aboutMenuItem.Text = StringResources.LookupString(33770);
            aboutMenuItem.Tag = SharedHolder232.cpk();
            aboutMenuItem.Click += new EventHandler(OnAddReportBlockClicked);

            band24MenuItem.Name = StringResources.LookupString(33664);
            band24MenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            band24MenuItem.Text = StringResources.LookupString(33691);
            band24MenuItem.Tag = SharedHolder233.cpm();
            band24MenuItem.Click += new EventHandler(OnAddReportBlockClicked);

            supportMenuItem.Name = StringResources.LookupString(33708);
            supportMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            supportMenuItem.Text = StringResources.LookupString(33351);
            supportMenuItem.Tag = SharedHolder235.cpq();
            supportMenuItem.Click += new EventHandler(OnAddReportBlockClicked);

            band5MenuItem.Name = StringResources.LookupString(33368);
            band5MenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            band5MenuItem.Text = StringResources.LookupString(33395);
            band5MenuItem.Tag = SharedHolder234.cpo();
            band5MenuItem.Click += new EventHandler(OnAddReportBlockClicked);

            advancedMenuItem.Name = StringResources.LookupString(33284);
            advancedMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            advancedMenuItem.Text = StringResources.LookupString(33308);
            advancedMenuItem.Tag = SharedHolder236.cps();
            advancedMenuItem.Click += new EventHandler(OnAddReportBlockClicked);

            dataModelMenuItem.Name = StringResources.LookupString(33326);
            dataModelMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(52), EmbeddedResources.GetInt32Value(34));
            dataModelMenuItem.Text = StringResources.LookupString(33489);
            dataModelMenuItem.Tag = SharedHolder238.cpw();
            dataModelMenuItem.Click += new EventHandler(OnAddReportBlockClicked);

            helpRootMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                captureMenuItem,
                recentMenuSeparatorTwo,
                viewMenuItem,
                fileMenuItem,
                analysisMenuItem,
                exportMenuItem,
                recentMenuSeparatorOne,
                reportMenuItem,
                displayMenuItem,
                compareMenuItem
            });
            helpRootMenuItem.Name = StringResources.LookupString(33514);
            helpRootMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(43), EmbeddedResources.GetInt32Value(11));
            helpRootMenuItem.Text = StringResources.LookupString(33408);

            captureMenuItem.Name = StringResources.LookupString(33415);
            captureMenuItem.ShortcutKeys = (Keys)EmbeddedResources.GetInt32Value(55);
            captureMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(34));
            captureMenuItem.Text = StringResources.LookupString(33440);

            recentMenuSeparatorTwo.Name = StringResources.LookupString(33453);
            recentMenuSeparatorTwo.Size = new Size(EmbeddedResources.GetInt32Value(54), 6);

            viewMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                toolsMenuItem,
                helpMenuItem
            });
            viewMenuItem.Text = StringResources.LookupString(34124);
            viewMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(38), EmbeddedResources.GetInt32Value(34));
            viewMenuItem.Text = StringResources.LookupString(34159);

            toolsMenuItem.Name = StringResources.LookupString(34051);
            toolsMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(34));
            toolsMenuItem.Text = StringResources.LookupString(34083);

            helpMenuItem.Name = StringResources.LookupString(34101);
            helpMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(38), EmbeddedResources.GetInt32Value(34));
            helpMenuItem.Text = StringResources.LookupString(34266);
            helpMenuItem.CheckOnClick = true;

            fileMenuItem.Name = StringResources.LookupString(34292);
            fileMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(34));
            fileMenuItem.Text = StringResources.LookupString(34198);

            recentMenuSeparatorOne.Name = StringResources.LookupString(34224);
            recentMenuSeparatorOne.Size = new Size(EmbeddedResources.GetInt32Value(54), 6);

            displayMenuItem.Name = StringResources.LookupString(33872);
            displayMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(34));
            displayMenuItem.Text = StringResources.LookupString(33897);
            displayMenuItem.Click += new EventHandler(HandleAboutMenuClick);

            compareMenuItem.Name = StringResources.LookupString(33918);
            compareMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(34));
            compareMenuItem.Text = StringResources.LookupString(33820);
            compareMenuItem.Enabled = false;
            compareMenuItem.Click += new EventHandler(HandleHardwareInfoClick);

            reportMenuItem.Name = StringResources.LookupString(33834);
            reportMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(34));
            reportMenuItem.Text = StringResources.LookupString(33991);

            devicePanel.Controls.Add(actionButton);
            devicePanel.Controls.Add(rightPanel);
            devicePanel.Controls.Add(leftPanel);
            devicePanel.Dock = DockStyle.Left;
            devicePanel.Location = new Point(0, 0);
            devicePanel.Name = StringResources.LookupString(34010);
            devicePanel.Size = new Size(EmbeddedResources.GetInt32Value(57), EmbeddedResources.GetInt32Value(58));
            devicePanel.AutoSize = true;
            devicePanel.TabIndex = 6;

            sessionManagerView.Dock = DockStyle.Fill;
            sessionManagerView.Location = new Point(0, EmbeddedResources.GetInt32Value(59));
            sessionManagerView.Name = StringResources.LookupString(34031);
            sessionManagerView.Size = new Size(EmbeddedResources.GetInt32Value(60), EmbeddedResources.GetInt32Value(61));
            sessionManagerView.TabIndex = 9;
            sessionManagerView.Visible = false;

            playbackUserControl.BorderStyle = BorderStyle.None;
            InstanceHolder006.dsh(playbackUserControl, EmbeddedResources.GetInt32Value(8));
            playbackUserControl.Dock = DockStyle.Top;
            playbackUserControl.Location = new Point(0, 0);
            playbackUserControl.Name = StringResources.LookupString(33920);
            playbackUserControl.Size = new Size(EmbeddedResources.GetInt32Value(60), EmbeddedResources.GetInt32Value(62));
            playbackUserControl.TabIndex = 4;
            playbackUserControl.Padding = new Padding(EmbeddedResources.GetInt32Value(19), 0, 8, 0);

            densityView.AccessibleRole = AccessibleRole.None;
            densityView.BackColor = SharedHolder020.bzc();
            SharedHolder577.dpz(densityView, SharedHolder576.dpx());
            SharedHolder578.dqb(densityView, false);
            densityView.Dock = DockStyle.Top;
            densityView.Font = new Font(StringResources.LookupString(36096), EmbeddedResources.GetSingleValue(3), FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            densityView.ForeColor = Color.FromArgb(10, 10, 10);
            densityView.Location = new Point(0, 0);
            densityView.Margin = new Padding(0);
            densityView.Name = StringResources.LookupString(33942);
            densityView.Padding = new Padding(6, 6, 2, 2);
            densityView.Size = new Size(EmbeddedResources.GetInt32Value(63), EmbeddedResources.GetInt32Value(62));
            densityView.TabIndex = 3;

            headerPanel.Controls.Add(splitContainer);
            headerPanel.Controls.Add(contentPanel);
            headerPanel.Dock = DockStyle.Fill;
            headerPanel.Location = new Point(0, EmbeddedResources.GetInt32Value(29));
            headerPanel.Name = StringResources.LookupString(33965);
            headerPanel.Size = new Size(EmbeddedResources.GetInt32Value(33), EmbeddedResources.GetInt32Value(58));
            headerPanel.TabIndex = 8;

            GetDeviceFinderView().Dock = DockStyle.Fill;
            GetDeviceFinderView().Location = new Point(0, EmbeddedResources.GetInt32Value(29));
            GetDeviceFinderView().Name = StringResources.LookupString(33982);
            GetDeviceFinderView().Size = new Size(EmbeddedResources.GetInt32Value(33), EmbeddedResources.GetInt32Value(58));

            splitContainer.BackColor = SharedHolder020.bzc();
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.ForeColor = SharedHolder020.bzc();
            splitContainer.Location = new Point(EmbeddedResources.GetInt32Value(64), 0);
            splitContainer.Name = StringResources.LookupString(34650);
            splitContainer.Orientation = Orientation.Horizontal;
            splitContainer.Panel1.Controls.Add(overviewUnit);
            splitContainer.Panel1.ForeColor = SharedHolder020.bzc();
            splitContainer.Panel1MinSize = EmbeddedResources.GetInt32Value(52);
            splitContainer.Panel2.BackColor = SharedHolder020.bzc();
            InstanceHolder010.dsp(splitContainer.Panel2, true);
            InstanceHolder011.dsr(splitContainer.Panel2, new Size(EmbeddedResources.GetInt32Value(65), EmbeddedResources.GetInt32Value(26)));
            splitContainer.Panel2.Controls.Add(tabControl);
            splitContainer.Panel2MinSize = EmbeddedResources.GetInt32Value(26);
            splitContainer.Size = new Size(EmbeddedResources.GetInt32Value(66), EmbeddedResources.GetInt32Value(58));
            splitContainer.SplitterDistance = EmbeddedResources.GetInt32Value(67);
            InstanceHolder016.dtb(splitContainer, InstanceHolder015.dsz(InstanceHolder014.dsx()));
            splitContainer.TabIndex = 0;
            splitContainer.SplitterMoved += new SplitterEventHandler(SplitterMoved);

            InstanceHolder018.dtf(overviewUnit, true);
            overviewUnit.Dock = DockStyle.Fill;
            overviewUnit.ForeColor = SharedHolder020.bzc();
            overviewUnit.Location = new Point(0, 0);
            overviewUnit.Name = StringResources.LookupString(34675);
            overviewUnit.Size = new Size(EmbeddedResources.GetInt32Value(66), EmbeddedResources.GetInt32Value(67));
            overviewUnit.TabIndex = 0;
            InstanceHolder019.dth(overviewUnit, true);

            tabControl.Dock = DockStyle.Fill;
            tabControl.ImageList = menuImageList;
            tabControl.ItemSize = new Size(0, EmbeddedResources.GetInt32Value(19));
            SharedHolder107.cfu(tabControl, null);
            tabControl.Location = new Point(0, 0);
            tabControl.Name = StringResources.LookupString(34563);
            tabControl.Padding = new Point(3, 0);
            tabControl.RightToLeft = RightToLeft.No;
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(EmbeddedResources.GetInt32Value(65), EmbeddedResources.GetInt32Value(68));
            tabControl.SizeMode = TabSizeMode.FillToRight;
            tabControl.TabIndex = 0;
            InstanceHolder025.dtt(tabControl, new EventHandler(RefreshViewState));
            InstanceHolder026.dtv(tabControl, new MouseEventHandler(OnClearClick));

            contentPanel.AutoSize = true;
            contentPanel.Controls.Add(devicePanel);
            contentPanel.Controls.Add(toolStrip);
            contentPanel.Dock = DockStyle.Left;
            contentPanel.Location = new Point(0, 0);
            contentPanel.Name = StringResources.LookupString(34581);
            contentPanel.Size = new Size(EmbeddedResources.GetInt32Value(60), EmbeddedResources.GetInt32Value(58));
            contentPanel.TabIndex = 0;

            toolStrip.Location = new Point(0, 0);
            toolStrip.AutoSize = true;
            toolStrip.Items.Add(toolStripLabel);
            toolStrip.LayoutStyle = ToolStripLayoutStyle.StackWithOverflow;

            toolStripLabel.TextAlign = (ContentAlignment)EmbeddedResources.GetInt32Value(13);
            InstanceHolder029.dub(toolStripLabel, true);
            toolStripLabel.Size = new Size(EmbeddedResources.GetInt32Value(69), EmbeddedResources.GetInt32Value(19));
            InstanceHolder030.dud(toolStripLabel, new EventHandler(AdjustToolStripPadding));

            statusLabel.TextAlign = (ContentAlignment)EmbeddedResources.GetInt32Value(13);
            statusLabel.Dock = DockStyle.Top;
            statusLabel.Size = new Size(EmbeddedResources.GetInt32Value(70), EmbeddedResources.GetInt32Value(19));
            statusLabel.Font = new Font(Font.FontFamily, EmbeddedResources.GetSingleValue(4));

            connectionStatusLabel.TextAlign = (ContentAlignment)EmbeddedResources.GetInt32Value(13);
            connectionStatusLabel.Dock = DockStyle.Top;
            connectionStatusLabel.Size = new Size(EmbeddedResources.GetInt32Value(71), EmbeddedResources.GetInt32Value(19));
            connectionStatusLabel.Font = new Font(Font.FontFamily, EmbeddedResources.GetSingleValue(4));

            rightPanel.Dock = DockStyle.Left;
            rightPanel.Location = new Point(0, 0);
            rightPanel.Name = StringResources.LookupString(34595);
            rightPanel.Size = new Size(EmbeddedResources.GetInt32Value(72), EmbeddedResources.GetInt32Value(58));
            rightPanel.Controls.Add(secondaryWaterfallPlaybackView);
            rightPanel.Controls.Add(sessionNameBarAlt);
            rightPanel.Controls.Add(densityView);
            rightPanel.Controls.Add(connectionStatusLabel);
            rightPanel.Controls.Add(sessionManagerView);

            leftPanel.Dock = DockStyle.Right;
            leftPanel.Location = new Point(EmbeddedResources.GetInt32Value(52), 0);
            leftPanel.Name = StringResources.LookupString(34616);
            leftPanel.Size = new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(58));
            leftPanel.Controls.Add(waterfallPlaybackView);
            leftPanel.Controls.Add(sessionNameBar);
            leftPanel.Controls.Add(playbackUserControl);
            leftPanel.Controls.Add(statusLabel);

            actionButton.BackColor = Color.FromArgb(EmbeddedResources.GetInt32Value(73), EmbeddedResources.GetInt32Value(74), EmbeddedResources.GetInt32Value(74), EmbeddedResources.GetInt32Value(74));
            actionButton.Dock = DockStyle.Left;
            actionButton.FlatAppearance.BorderSize = 0;
            SharedHolder094.ceu(actionButton.FlatAppearance, InstanceHolder036.dup());
            SharedHolder092.ceq(actionButton.FlatAppearance, Color.FromArgb(EmbeddedResources.GetInt32Value(26), EmbeddedResources.GetInt32Value(73), EmbeddedResources.GetInt32Value(73), EmbeddedResources.GetInt32Value(73)));
            actionButton.FlatStyle = FlatStyle.Flat;
            actionButton.ForeColor = InstanceHolder038.dut();
            actionButton.Location = new Point(0, 0);
            actionButton.Name = StringResources.LookupString(34767);
            actionButton.Size = new Size(4, EmbeddedResources.GetInt32Value(58));
            actionButton.TabIndex = 0;
            actionButton.UseVisualStyleBackColor = false;
            actionButton.Click += new EventHandler(OnAutoRefreshClicked);

            contextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                closeTabMenuItem
            });
            contextMenuStrip.Name = StringResources.LookupString(34799);
            contextMenuStrip.Size = new Size(EmbeddedResources.GetInt32Value(75), EmbeddedResources.GetInt32Value(76));

            closeTabMenuItem.Name = StringResources.LookupString(34703);
            closeTabMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(77), EmbeddedResources.GetInt32Value(34));
            closeTabMenuItem.Text = StringResources.LookupString(34727);
            closeTabMenuItem.Click += new EventHandler(OnCloseTabClicked);

            trialMenuBar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            trialMenuBar.Location = new Point(EmbeddedResources.GetInt32Value(78), 0);
            trialMenuBar.Margin = new Padding(0);
            trialMenuBar.Name = StringResources.LookupString(34737);
            trialMenuBar.Size = new Size(EmbeddedResources.GetInt32Value(79), EmbeddedResources.GetInt32Value(29));
            trialMenuBar.TabIndex = 10;

            trialButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            trialButton.Location = new Point(EmbeddedResources.GetInt32Value(80), 2);
            trialButton.Size = new Size(EmbeddedResources.GetInt32Value(81), EmbeddedResources.GetInt32Value(11));
            trialButton.Name = StringResources.LookupString(34748);
            trialButton.Text = StringResources.LookupString(34384);
            trialButton.FlatStyle = FlatStyle.Flat;
            trialButton.FlatAppearance.BorderSize = 0;
            SharedHolder092.ceq(trialButton.FlatAppearance, InstanceHolder041.duz());
            trialButton.ForeColor = SharedHolder046.cbc();
            trialButton.Visible = true;
            trialButton.Click += new EventHandler(OnNetPromoterScoreButtonClick);

            analysisMenuItem.Name = StringResources.LookupString(34398);
            analysisMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(34));
            analysisMenuItem.Text = StringResources.LookupString(34313);

            exportMenuItem.Checked = InstanceHolder042.dvb(Holder100.bsc());
            exportMenuItem.Name = StringResources.LookupString(34338);
            exportMenuItem.Size = new Size(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(34));
            exportMenuItem.Text = StringResources.LookupString(34499);

            AllowDrop = true;
            DragDrop += new DragEventHandler(OnFileDragDrop);
            DragEnter += new DragEventHandler(OnFileDragEnter);
            DragOver += new DragEventHandler(OnFileDragOver);
            AutoScaleDimensions = new SizeF(EmbeddedResources.GetSingleValue(5), EmbeddedResources.GetSingleValue(6));
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(EmbeddedResources.GetInt32Value(33), EmbeddedResources.GetInt32Value(82));
            Controls.Add(trialButton);
            Controls.Add(elementHost);
            Controls.Add(GetDeviceFinderView());
            Controls.Add(headerPanel);
            Controls.Add(trialMenuBar);
            Controls.Add(menuStrip);
            Controls.Add(statusStrip);
            SharedHolder016.byu(this, SharedHolder015.bys());
            MinimumSize = new Size(EmbeddedResources.GetInt32Value(83), EmbeddedResources.GetInt32Value(84));
            Name = StringResources.LookupString(34512);
            StartPosition = FormStartPosition.Manual;
            Text = SharedHolder017.byw(Holder100.bsc());
            FormClosing += new FormClosingEventHandler(HandleFormClosing);
            InstanceHolder051.dvt(this, new EventHandler(SaveWindowLocation));
            InstanceHolder052.dvv(this, new EventHandler(SaveWindowSize));
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            devicePanel.ResumeLayout(false);
            devicePanel.PerformLayout();
            headerPanel.ResumeLayout(false);
            headerPanel.PerformLayout();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            tabControl.ResumeLayout(false);
            contentPanel.ResumeLayout(false);
            rightPanel.ResumeLayout(false);
            leftPanel.ResumeLayout(false);
            contextMenuStrip.ResumeLayout(false);
            waterfallPlaybackView.ResumeLayout(false);
            secondaryWaterfallPlaybackView.ResumeLayout(false);
            densityView.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

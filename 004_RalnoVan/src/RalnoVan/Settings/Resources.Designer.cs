namespace RalnoVan.Settings
{
    public static class Resources
    {
        public static global::System.Drawing.Image AddGraph {
            get {
                return global::RalnoVan.Settings.Properties.Resources.add_graph;
            }
        }
        
        public static global::System.Drawing.Image AddNote {
            get {
                return global::RalnoVan.Settings.Properties.Resources.add_note;
            }
        }
        
        public static global::System.Drawing.Image AddTable {
            get {
                return global::RalnoVan.Settings.Properties.Resources.add_table;
            }
        }
        
        public static global::System.Drawing.Image AlertIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.alert;
            }
        }
        
        public static global::System.Drawing.Image ArrowBack {
            get {
                return global::RalnoVan.Settings.Properties.Resources.arrow_back;
            }
        }
        
        public static global::System.Drawing.Image ArrowNext {
            get {
                return global::RalnoVan.Settings.Properties.Resources.arrow_next;
            }
        }
        
        public static global::System.Drawing.Image Average {
            get {
                return global::RalnoVan.Settings.Properties.Resources.average;
            }
        }
        
        public static global::System.Drawing.Image BasicSessionNavigatorGradient {
            get {
                return global::RalnoVan.Settings.Properties.Resources.BasicSessionNavigatorGradient;
            }
        }
        
        public static global::System.Drawing.Image Chanalyzer4About {
            get {
                return global::RalnoVan.Settings.Properties.Resources.Chanalyzer4_About;
            }
        }
        
        public static global::System.Drawing.Image ChanalyzerLabAbout {
            get {
                return global::RalnoVan.Settings.Properties.Resources.ChanalyzerLab_About;
            }
        }
        
        public static global::System.Drawing.Image ChanalyzerLiteAbout {
            get {
                return global::RalnoVan.Settings.Properties.Resources.ChanalyzerLite_About;
            }
        }
        
        public static global::System.Drawing.Image ChanalyzerProAbout {
            get {
                return global::RalnoVan.Settings.Properties.Resources.ChanalyzerPRO_About;
            }
        }
        
        public static string ChannelsTableDefaultDescription {
            get {
                return global::RalnoVan.Settings.Properties.Resources.ChannelsTableDefaultDescription;
            }
        }
        
        public static global::System.Drawing.Image ChannelsTableReportThumbnail {
            get {
                return global::RalnoVan.Settings.Properties.Resources.ChannelsTableReportThumbnail;
            }
        }
        
        public static global::System.Drawing.Image ChanProLogo {
            get {
                return global::RalnoVan.Settings.Properties.Resources.Icon;
            }
        }
        
        public static global::System.Drawing.Image CloseView {
            get {
                return global::RalnoVan.Settings.Properties.Resources.closeView;
            }
        }
        
        public static global::System.Drawing.Image CollapseBackground {
            get {
                return global::RalnoVan.Settings.Properties.Resources.collapse_background;
            }
        }
        
        public static global::System.Drawing.Image ColorByAmplitudeIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.amplitude;
            }
        }
        
        public static global::System.Drawing.Image ColorByDensityIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.density;
            }
        }
        
        public static global::System.Drawing.Image ColorByUtilizationIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.utilization;
            }
        }
        
        public static global::System.Drawing.Image Current {
            get {
                return global::RalnoVan.Settings.Properties.Resources.current;
            }
        }
        
        public static global::System.Drawing.Image DBxDevice {
            get {
                return global::RalnoVan.Settings.Properties.Resources.dbx;
            }
        }
        
        public static string DensityViewDefaultDescription {
            get {
                return global::RalnoVan.Settings.Properties.Resources.DensityViewDefaultDescription;
            }
        }
        
        public static global::System.Drawing.Image Edit {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit;
            }
        }
        
        public static global::System.Drawing.Image EditAlignCenter {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_align_center;
            }
        }
        
        public static global::System.Drawing.Image EditAlignLeft {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_align_left;
            }
        }
        
        public static global::System.Drawing.Image EditAlignRight {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_align_right;
            }
        }
        
        public static global::System.Drawing.Image EditBold {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_bold;
            }
        }
        
        public static global::System.Drawing.Image EditCopy {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_copy;
            }
        }
        
        public static global::System.Drawing.Image EditCut {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_cut;
            }
        }
        
        public static global::System.Drawing.Image EditFont {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_font;
            }
        }
        
        public static global::System.Drawing.Image EditFontColor {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_font_color;
            }
        }
        
        public static global::System.Drawing.Image EditItalic {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_italic;
            }
        }
        
        public static global::System.Drawing.Image EditPaste {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_paste;
            }
        }
        
        public static global::System.Drawing.Image EditProperties {
            get {
                return global::RalnoVan.Settings.Properties.Resources.editProperties;
            }
        }
        
        public static global::System.Drawing.Image EditRepeat {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_repeat;
            }
        }
        
        public static global::System.Drawing.Image EditSave {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_save;
            }
        }
        
        public static global::System.Drawing.Image EditStrikethrough {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_strikethrough;
            }
        }
        
        public static global::System.Drawing.Image EditSubscript {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_subscript;
            }
        }
        
        public static global::System.Drawing.Image EditSuperscript {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_superscript;
            }
        }
        
        public static global::System.Drawing.Image EditUnderline {
            get {
                return global::RalnoVan.Settings.Properties.Resources.edit_underline;
            }
        }
        
        public static string EmptyBlockDefaultDescription {
            get {
                return global::RalnoVan.Settings.Properties.Resources.EmptyBlockDefaultDescription;
            }
        }
        
        public static global::System.Drawing.Image ExclamIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.exclam;
            }
        }
        
        public static string FiveGhzOverviewDefaultDescription {
            get {
                return global::RalnoVan.Settings.Properties.Resources.FiveGhzOverviewDefaultDescription;
            }
        }
        
        public static global::System.Drawing.Image Gradient {
            get {
                return global::RalnoVan.Settings.Properties.Resources.Gradient;
            }
        }
        
        public static global::System.Drawing.Image GradientDark {
            get {
                return global::RalnoVan.Settings.Properties.Resources.gradientDark;
            }
        }
        
        public static global::System.Drawing.Image GradientLight {
            get {
                return global::RalnoVan.Settings.Properties.Resources.gradientLight;
            }
        }
        
        public static global::System.Drawing.Image InspectorIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.inspector;
            }
        }
        
        public static WatermarkTextDefinition[] ItsReportWatermarkTexts {
            get {
                WatermarkTextDefinition[] obj = new WatermarkTextDefinition[2];
                obj[0] = new WatermarkTextDefinition(
                    global::Embedded.EmbeddedData.GetString(1), 
                    40f
                );
                obj[1] = new WatermarkTextDefinition(
                    global::Embedded.EmbeddedData.GetString(28), 
                    20f
                );
                return obj;
            }
        }
        
        public static global::System.Drawing.Image Left {
            get {
                return global::RalnoVan.Settings.Properties.Resources.left;
            }
        }
        
        public static global::System.Drawing.Image LogoPlaceholder {
            get {
                return global::RalnoVan.Settings.Properties.Resources.logoPlaceholder;
            }
        }
        
        public static global::System.Drawing.Image LongGripOff {
            get {
                return global::RalnoVan.Settings.Properties.Resources.longGripOff;
            }
        }
        
        public static global::System.Drawing.Image LongGripOn {
            get {
                return global::RalnoVan.Settings.Properties.Resources.longGripOn;
            }
        }
        
        public static global::System.Drawing.Image Max {
            get {
                return global::RalnoVan.Settings.Properties.Resources.max;
            }
        }
        
        public static global::System.Drawing.Image RalnovanLogo {
            get {
                return global::RalnoVan.Settings.Properties.Resources.ralnovan_logo;
            }
        }
        
        public static global::System.Drawing.Image Minus16On {
            get {
                return global::RalnoVan.Settings.Properties.Resources.minus_16_on;
            }
        }
        
        public static global::System.Drawing.Image Networks {
            get {
                return global::RalnoVan.Settings.Properties.Resources.networks;
            }
        }
        
        public static global::System.Drawing.Image NetworksTable {
            get {
                return global::RalnoVan.Settings.Properties.Resources.WifiTableReportThumbnail;
            }
        }
        
        public static global::System.Drawing.Image NewNetwork {
            get {
                return global::RalnoVan.Settings.Properties.Resources.newNetwork;
            }
        }
        
        public static global::System.Drawing.Image NewTransmitter {
            get {
                return global::RalnoVan.Settings.Properties.Resources.newTransmitter;
            }
        }
        
        public static global::System.Drawing.Image OutlineIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.outline;
            }
        }
        
        public static global::System.Drawing.Image Plus16On {
            get {
                return global::RalnoVan.Settings.Properties.Resources.plus_16_on;
            }
        }
        
        public static global::System.Drawing.Image RecordingPanelBackground {
            get {
                return global::RalnoVan.Settings.Properties.Resources.recording_panel_background;
            }
        }
        
        public static global::System.Drawing.Image Resnap {
            get {
                return global::RalnoVan.Settings.Properties.Resources.resnap;
            }
        }
        
        public static global::System.Drawing.Image Right {
            get {
                return global::RalnoVan.Settings.Properties.Resources.right;
            }
        }
        
        public static global::System.Drawing.Image SoftwareUpdaterIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.software_update_icon_48;
            }
        }
        
        public static global::System.Drawing.Icon SoftwareUpdaterWindowIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.software_update_icon_16;
            }
        }
        
        public static global::System.Drawing.Image SortAscending {
            get {
                return global::RalnoVan.Settings.Properties.Resources.sortAscending;
            }
        }
        
        public static global::System.Drawing.Image SortDescending {
            get {
                return global::RalnoVan.Settings.Properties.Resources.sortDescending;
            }
        }
        
        public static string SpectrumAnalysisOverviewDefaultDescription {
            get {
                return global::RalnoVan.Settings.Properties.Resources.SpectrumAnalysisOverviewDefaultDescription;
            }
        }
        
        public static global::System.Drawing.Image Transmitters {
            get {
                return global::RalnoVan.Settings.Properties.Resources.transmitters;
            }
        }
        
        public static global::System.Drawing.Image TrashBlock {
            get {
                return global::RalnoVan.Settings.Properties.Resources.trashBlock;
            }
        }
        
        public static string TwoFourGhzOverviewDefaultDescription {
            get {
                return global::RalnoVan.Settings.Properties.Resources.TwoFourGhzOverviewDefaultDescription;
            }
        }
        
        public static global::System.Drawing.Image VideoTransmitterIcon {
            get {
                return global::RalnoVan.Settings.Properties.Resources.VideoTransmitterIcon;
            }
        }
        
        public static string WaterfallViewDefaultDescription {
            get {
                return global::RalnoVan.Settings.Properties.Resources.WaterfallViewDefaultDescription;
            }
        }
        
        public static string WifiGraphViewDefaultDescription {
            get {
                return global::RalnoVan.Settings.Properties.Resources.WifiGraphViewDefaultDescription;
            }
        }
        
        public static global::System.Drawing.Image WifiPlay {
            get {
                return global::RalnoVan.Settings.Properties.Resources.wifiPlay;
            }
        }
        
        public static global::System.Drawing.Image WifiStop {
            get {
                return global::RalnoVan.Settings.Properties.Resources.wifiStop;
            }
        }
        
        public static global::System.Drawing.Image WifiTableReportThumbnail {
            get {
                return global::RalnoVan.Settings.Properties.Resources.WifiTableReportThumbnail;
            }
        }
    }
}

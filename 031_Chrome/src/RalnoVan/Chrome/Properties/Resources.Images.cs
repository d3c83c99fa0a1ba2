using System.Drawing;

namespace RalnoVan.Chrome.Properties
{
    /// <summary>
    /// The named icons the image schemes read. The pictures are not in the source (the generated class holds only
    /// numbered loaders), so each is a blank placeholder of icon size.
    /// </summary>
    internal sealed partial class Resources
    {
        internal static Bitmap Accept => Blank();
        internal static Bitmap AudioIconNeutral_150px => Blank();
        internal static Bitmap Bluetooth_Icon => Blank();
        internal static Bitmap ChacoReport_36px => Blank();
        internal static Bitmap Clipboard_36px => Blank();
        internal static Bitmap ConnectedClient_36px => Blank();
        internal static Bitmap DeleteNeutral_48px => Blank();
        internal static Bitmap DetailsChannelTitleIcon_White => Blank();
        internal static Bitmap DetailsDeviceFinderTitleIcon_White => Blank();
        internal static Bitmap DetailsFeedTitleIcon_White => Blank();
        internal static Bitmap DetailsInterferersTitleIcon_White => Blank();
        internal static Bitmap DetailsLabTitleIcon_White => Blank();
        internal static Bitmap DetailsLearnTitleIcon_White => Blank();
        internal static Bitmap DetailsNetworkGraphTitleIcon_White => Blank();
        internal static Bitmap DetailsNetworkTableTitleIcon_White => Blank();
        internal static Bitmap DetailsNotesTitleIcon_White => Blank();
        internal static Bitmap DetailsUtilizationTitleIcon_White => Blank();
        internal static Bitmap Details_Pencil => Blank();
        internal static Bitmap DocumentPlus => Blank();
        internal static Bitmap EditPropertiesNeutral_48px => Blank();
        internal static Bitmap FastForwardActive_48px => Blank();
        internal static Bitmap FastForwardNeutral_48px => Blank();
        internal static Bitmap GraphNeutral_48px => Blank();
        internal static Bitmap Hamburger_26px => Blank();
        internal static Bitmap HandCursorIconWhiteColor_50px => Blank();
        internal static Bitmap HidIconNeutral_150px => Blank();
        internal static Bitmap InspectorNeutral_48px => Blank();
        internal static Bitmap Iperf_Resnap => Blank();
        internal static Bitmap JumpTo => Blank();
        internal static Bitmap Left_Arrow => Blank();
        internal static Bitmap LegendAverageNeutral_36px => Blank();
        internal static Bitmap LegendLastNeutral_36px => Blank();
        internal static Bitmap LegendMaxNeutral_36px => Blank();
        internal static Bitmap Minus => Blank();
        internal static Bitmap MorePurpleInfoButtonBlueActive_50px => Blank();
        internal static Bitmap NetworksNeutral_48px => Blank();
        internal static Bitmap OtherIcon_Icon => Blank();
        internal static Bitmap PauseActive_48px => Blank();
        internal static Bitmap PauseNeutral_48px => Blank();
        internal static Bitmap PlayActive_48px => Blank();
        internal static Bitmap PlayNeutral_48px => Blank();
        internal static Bitmap Plus => Blank();
        internal static Bitmap RawDataNeutral_48px => Blank();
        internal static Bitmap ResumePlaybackActive_48px => Blank();
        internal static Bitmap ResumePlaybackDisabled_48px => Blank();
        internal static Bitmap ResumePlaybackNeutral_48px => Blank();
        internal static Bitmap RewindActive_48px => Blank();
        internal static Bitmap RewindNeutral_48px => Blank();
        internal static Bitmap SortDown => Blank();
        internal static Bitmap SortUp => Blank();
        internal static Bitmap SpectrumUtilizationGrey_48px => Blank();
        internal static Bitmap Spectrum_Full_Screen_Close => Blank();
        internal static Bitmap SwapBlueArrows => Blank();
        internal static Bitmap TextNeutral_36px => Blank();
        internal static Bitmap Trashcan => Blank();
        internal static Bitmap VideoIconNeutral_150px => Blank();
        internal static Bitmap WifiIcon_Icon => Blank();

        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}

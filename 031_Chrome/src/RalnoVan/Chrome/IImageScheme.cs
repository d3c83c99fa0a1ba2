/*
 * Declares a contract for supplying System.Drawing images by role, so UI code can request an image
 * from any implementing scheme without knowing where the image comes from. Most members are
 * read-only. Two also have setters, so callers can replace those images on an implementing
 * instance at runtime.
 */
using System.Drawing;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// Every member is an Image property. Nothing here states whether a returned image may be null,
    /// or which side owns and disposes it.
    /// </summary>
    public interface IImageScheme
    {
        //ItsAddReportBlockImage
        Image ItsAddReportBlockImage{ get;}
        
        /// <summary>
        /// Unlike most members, this one has a setter, so every implementation must accept a newly
        /// assigned image.
        /// </summary>
        Image ItsMoreInfoImage { get; set; }

        Image ItsAudioCategoryImage  { get; }
        Image ItsAverageImage        { get; }
        Image ItsBluetoothCategoryImage    { get; }
        Image ItsClipboardImage            { get; }

        Image ItsCurrentImage               { get; }
        Image ItsDeleteImage                { get; }
        Image ItsDetailsChannelsImage       { get; }
        Image ItsDetailsDeviceFinderImage   { get; }
        Image ItsDetailsInterferersImage    { get; }
        Image ItsDetailsLabImage            { get; }
        Image ItsDetailsLearnImage          { get; }
        Image ItsDetailsMarkersImage        { get; }
        Image ItsDetailsNetworkGraphImage   { get; }
        Image ItsDetailsNetworkTableImage   { get; }
        /// <summary>
        /// Also settable, like ItsMoreInfoImage. The other detail-view images are read-only.
        /// </summary>
        Image ItsDetailsNotesImage          { get; set; }
        Image ItsDetailsUtilizationImage    { get; }

        Image ItsEditPropertiesImage        { get; }

        /// <summary>
        /// Playback controls come in Active and Neutral pairs, so a control can switch images
        /// between its two states.
        /// </summary>
        Image ItsFastForwardActiveImage     { get; }
        Image ItsFastForwardNeutralImage    { get; }

        Image ItsGraphImage                 { get; }

        Image ItsHamburgerImage         { get; }
        Image ItsHidCategoryImage       { get; }

        Image ItsInspectorImage         { get; }

        Image ItsMaxImage               { get; }

        Image ItsMinusImage             { get; }

        Image ItsNetworksImage          { get; }

        Image ItsOtherCategoryImage     { get; }

        Image ItsPauseActiveImage           { get; }
        Image ItsPauseNeutralImage          { get; }
        Image ItsPencilImage                { get; }
        Image ItsPlayActiveImage            { get; }
        Image ItsPlayNeutralImage           { get; }
        Image ItsPlusImage                  { get; }
        Image ItsResnapImage                { get; }
        Image ItsResumePlaybackActiveImage  { get; }
        /// <summary>
        /// Resume playback adds a third, Disabled image that the other playback pairs lack.
        /// </summary>
        Image ItsResumePlaybackDisabledImage{ get; }
        Image ItsResumePlaybackNeutralImage { get; }
        /// <summary>
        /// Implementers and callers must match this member name exactly as written.
        /// </summary>
        Image ItsRewindAcitveImage          { get; }
        Image ItsRewindNeutralImage         { get; }

        Image ItsSortAscendingImage         { get; }
        Image ItsSortDescendingImage        { get; }
        Image ItsSwapImage                  { get; }

        Image ItsTableImage                 { get; }
        Image ItsTextImage                  { get; }
        Image ItsTrashcanImage              { get; }

        Image ItsUtilizationImage           { get; }

        Image ItsVideoCategoryImage         { get; }

        Image ItsWifiCategoryImage          { get; }

        Image ItsBackImage                  { get; }
        Image ItsNextImage                  { get; }
        Image ItsJumpToImage                { get; }

        Image ItsReportImage                { get; }
        Image ItsAcceptImage                { get; }

        Image ItsConnectedImage             { get; }

        Image ItsSnapshotTabImage           { get; }
    }
}

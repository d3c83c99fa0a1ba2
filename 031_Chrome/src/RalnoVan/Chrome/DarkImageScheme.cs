/*
 * Holds the images of a dark visual theme as properties over private fields, all filled once at
 * construction. The constructor calls the virtual Initialize, which builds a new Bitmap from an
 * embedded resource for every property, and a subclass may override it to load other images. Every
 * setter except ItsAverageImage is public, so callers can replace any image later, while
 * ItsAverageImage can only be changed from this class or a subclass. Getters just return whatever
 * was last assigned, with no loading on demand.
 */
using System.Drawing;
using System.Windows.Media;

namespace RalnoVan.Chrome
{
  /// <summary>
  /// Image collection.
  /// </summary>
  public class DarkImageScheme : IImageScheme
  {
    #region Constructors

    public DarkImageScheme()
    {
      // Initialize is virtual and runs from this constructor, so an override in a subclass
      // executes before that subclass's constructor body; an override must not depend on state
      // that body sets, though the subclass's field initializers have already run.
      this.Initialize();
    }

    #endregion
    #region Fields

    /// <summary>
    /// One backing field per image property, 57 in all; each holds null until Initialize or a
    /// setter assigns it, and nothing here creates an image on demand.
    /// </summary>
    private Image _addReportBlockImage;
    private Image _moreInfoImage;
    private Image _audioCategoryImage;
    private Image _averageImage;
    private Image _bluetoothCategoryImage;
    private Image _clipboardImage;
    private Image _currentImage;
    private Image _deleteImage;
    private Image _detailsChannelsImage;
    private Image _detailsDeviceFinderImage;
    private Image _detailsInterferersImage;
    private Image _detailsLabImage;
    private Image _detailsLearnImage;
    private Image _detailsMarkersImage;
    private Image _detailsNetworkGraphImage;
    private Image _detailsNetworkTableImage;
    private Image _detailsNotesImage;
    private Image _detailsUtilizationImage;
    private Image _editPropertiesImage;
    private Image _fastForwardActiveImage;
    private Image _fastForwardNeutralImage;
    private Image _graphImage;
    private Image _hamburgerImage;
    private Image _hidCategoryImage;
    private Image _inspectorImage;
    private Image _maxImage;
    private Image _minusImage;
    private Image _networksImage;
    private Image _otherCategoryImage;
    private Image _pauseActiveImage;
    private Image _pauseNeutralImage;
    private Image _pencilImage;
    private Image _playActiveImage;
    private Image _playNeutralImage;
    private Image _plusImage;
    private Image _resnapImage;
    private Image _resumePlaybackActiveImage;
    private Image _resumePlaybackDisabledImage;
    private Image _resumePlaybackNeutralImage;
    private Image _rewindActiveImage;
    private Image _rewindNeutralImage;
    private Image _sortAscendingImage;
    private Image _sortDescendingImage;
    private Image _swapImage;
    private Image _tableImage;
    private Image _textImage;
    private Image _trashcanImage;
    private Image _utilizationImage;
    private Image _videoCategoryImage;
    private Image _wifiCategoryImage;
    private Image _backImage;
    private Image _nextImage;
    private Image _jumpToImage;
    private Image _reportImage;
    private Image _acceptImage;
    private Image _connectedImage;
    private Image _snapshotTabImage;

    #endregion

    #region Properties
    /// <summary>
    /// Add report block image.
    /// </summary>
    public Image ItsAddReportBlockImage
    {
      // Getters hand out the stored reference, so every caller shares the same Bitmap; drawing
      // into it or disposing it affects all other users of this property.
      get => this._addReportBlockImage;
      // Setters only replace the reference; the image held before is neither disposed nor returned
      // to the caller.
      set => this._addReportBlockImage = value;
    }

    /// <summary>
    /// More info image.
    /// </summary>
    public Image ItsMoreInfoImage
    {
      // Like most properties here, it has no validation, so assigning null is accepted and later
      // reads return null.
      get => this._moreInfoImage;
      set => this._moreInfoImage = value;
    }
    /// <summary>
    /// Audio category image.
    /// </summary>
    public Image ItsAudioCategoryImage
    {
      get => this._audioCategoryImage;
      set => this._audioCategoryImage = value;
    }

    /// <summary>
    /// Average (graph legend key).
    /// </summary>
    public Image ItsAverageImage
    {
      get => this._averageImage;
      // Unlike the other properties, the setter is protected: outside code can only read this
      // image, while Initialize or a subclass can replace it.
      protected set => this._averageImage = value;
    }

    /// <summary>
    /// Bluetooth category image.
    /// </summary>
    public Image ItsBluetoothCategoryImage
    {
      get => this._bluetoothCategoryImage;
      set => this._bluetoothCategoryImage = value;
    }

    /// <summary>
    /// A read/write property that stores the value as given; Initialize fills it from the
    /// Clipboard_36px resource.
    /// </summary>
    public Image ItsClipboardImage
    {
      get => this._clipboardImage;
      set => this._clipboardImage = value;
    }
    /// <summary>
    /// Current (graph legend key).
    /// </summary>
    public Image ItsCurrentImage
    {
      get => this._currentImage;
      set => this._currentImage = value;
    }
    /// <summary>
    /// Holds whatever image Initialize or a caller last assigned; replacing it has no effect on
    /// ItsTrashcanImage, which is a separate field.
    /// </summary>
    public Image ItsDeleteImage
    {
      get => this._deleteImage;
      set => this._deleteImage = value;
    }
    /// <summary>
    /// This and the following ItsDetails properties each get their own title icon in Initialize,
    /// all from resources whose names end in _White.
    /// </summary>
    public Image ItsDetailsChannelsImage
    {
      get => this._detailsChannelsImage;
      set => this._detailsChannelsImage = value;
    }
    public Image ItsDetailsDeviceFinderImage
    {
      get => this._detailsDeviceFinderImage;
      set => this._detailsDeviceFinderImage = value;
    }
    public Image ItsDetailsInterferersImage
    {
      get => this._detailsInterferersImage;
      set => this._detailsInterferersImage = value;
    }

    /// <summary>
    /// Each ItsDetails property has its own field, so changing one title icon leaves the other nine
    /// unchanged.
    /// </summary>
    public Image ItsDetailsLabImage
    {
      get => this._detailsLabImage;
      set => this._detailsLabImage = value;
    }

    public Image ItsDetailsLearnImage
    {
      get => this._detailsLearnImage;
      set => this._detailsLearnImage = value;
    }

    public Image ItsDetailsMarkersImage
    {
      get => this._detailsMarkersImage;
      set => this._detailsMarkersImage = value;
    }

    public Image ItsDetailsNetworkGraphImage
    {
      get => this._detailsNetworkGraphImage;
      set => this._detailsNetworkGraphImage = value;
    }

    public Image ItsDetailsNetworkTableImage
    {
      get => this._detailsNetworkTableImage;
      set => this._detailsNetworkTableImage = value;
    }

    public Image ItsDetailsNotesImage
    {
      get => this._detailsNotesImage;
      set => this._detailsNotesImage = value;
    }
    public Image ItsDetailsUtilizationImage
    {
      get => this._detailsUtilizationImage;
      set => this._detailsUtilizationImage = value;
    }

    /// <summary>
    /// Edit properties image.
    /// </summary>
    public Image ItsEditPropertiesImage
    {
      get => this._editPropertiesImage;
      set => this._editPropertiesImage = value;
    }

    /// <summary>
    /// Active and neutral variants, such as this pair, are separate properties loaded from separate
    /// resources, so replacing one leaves the other unchanged.
    /// </summary>
    public Image ItsFastForwardActiveImage
    {
      get => this._fastForwardActiveImage;
      set => this._fastForwardActiveImage = value;

    }
    public Image ItsFastForwardNeutralImage
    {
      get => this._fastForwardNeutralImage;
      set => this._fastForwardNeutralImage = value;
    }

    /// <summary>
    /// Graph image.
    /// </summary>
    public Image ItsGraphImage
    {
      get => this._graphImage;
      set => this._graphImage = value;
    }

    /// <summary>
    /// Initialize loads this from the Hamburger_26px resource, a different source from the 48px
    /// action images around it.
    /// </summary>
    public Image ItsHamburgerImage
    {
      get => this._hamburgerImage;
      set => this._hamburgerImage = value;
    }

    /// <summary>
    /// HID category image.
    /// </summary>
    public Image ItsHidCategoryImage
    {
      get => this._hidCategoryImage;
      set => this._hidCategoryImage = value;
    }

    /// <summary>
    /// A read/write property that stores the value as given; Initialize fills it from the
    /// InspectorNeutral_48px resource.
    /// </summary>
    public Image ItsInspectorImage
    {
      get => this._inspectorImage;
      set => this._inspectorImage = value;
    }

    /// <summary>
    /// Max (graph legend key).
    /// </summary>
    public Image ItsMaxImage
    {
      get => this._maxImage;
      set => this._maxImage = value;
    }

    /// <summary>
    /// Minus sign.
    /// </summary>
    public Image ItsMinusImage
    {
      get => this._minusImage;
      set => this._minusImage = value;
    }
    /// <summary>
    /// Networks table.
    /// </summary>
    public Image ItsNetworksImage 
    { 
      get => this._networksImage; 
      set => this._networksImage = value;
    }

    /// <summary>
    /// Other category image.
    /// </summary>
    public Image ItsOtherCategoryImage
    {
      get => this._otherCategoryImage;
      set => this._otherCategoryImage = value;
    }

    /// <summary>
    /// Same active and neutral pairing as the fast-forward images; each variant keeps its own
    /// Bitmap.
    /// </summary>
    public Image ItsPauseActiveImage
    {
      get => this._pauseActiveImage;
      set => this._pauseActiveImage = value;

    }
    public Image ItsPauseNeutralImage
    {
      get => this._pauseNeutralImage;
      set => this._pauseNeutralImage = value;
    }

    /// <summary>
    /// Initialize fills this from the Details_Pencil resource, separate from
    /// ItsEditPropertiesImage.
    /// </summary>
    public Image ItsPencilImage
    {
      get => this._pencilImage;
      set => this._pencilImage = value;
    }

    public Image ItsPlayActiveImage
    {
      get => this._playActiveImage;
      set => this._playActiveImage = value;

    }
    public Image ItsPlayNeutralImage
    {
      get => this._playNeutralImage;
      set => this._playNeutralImage = value;
    }
    /// <summary>
    /// Plus sign.
    /// </summary>
    public Image ItsPlusImage
    {
      get => this._plusImage;
      set => this._plusImage = value;
    }

    /// <summary>
    /// Stores the image as given; Initialize fills it from the Iperf_Resnap resource.
    /// </summary>
    public Image ItsResnapImage
    {
      get => this._resnapImage;
      set => this._resnapImage = value;
    }
    /// <summary>
    /// Resume playback has three variants, active, disabled and neutral, each loaded from its own
    /// resource; no property here chooses between them.
    /// </summary>
    public Image ItsResumePlaybackActiveImage
    {
      get => this._resumePlaybackActiveImage;
      set => this._resumePlaybackActiveImage = value;
    }

    public Image ItsResumePlaybackDisabledImage
    {
      get => this._resumePlaybackDisabledImage;
      set => this._resumePlaybackDisabledImage = value;
    }

    public Image ItsResumePlaybackNeutralImage
    {
      get => this._resumePlaybackNeutralImage;
      set => this._resumePlaybackNeutralImage = value;
    }

    /// <summary>
    /// The property name is spelled ItsRewindAcitveImage while its field is _rewindActiveImage;
    /// Initialize and any caller must use the property's spelling.
    /// </summary>
    public Image ItsRewindAcitveImage
    {
      get => this._rewindActiveImage;
      set => this._rewindActiveImage = value;
    }
    public Image ItsRewindNeutralImage
    {
      get => this._rewindNeutralImage;
      set => this._rewindNeutralImage = value;
    }

    /// <summary>
    /// Ascending and descending sort images are independent fields; Initialize loads them from the
    /// SortUp and SortDown resources.
    /// </summary>
    public Image ItsSortAscendingImage
    {
      get => this._sortAscendingImage;
      set => this._sortAscendingImage = value;
    }

    public Image ItsSortDescendingImage
    {
      get => this._sortDescendingImage;
      set => this._sortDescendingImage = value;
    }
    /// <summary>
    /// Swap arrows icon.
    /// </summary>
    public Image ItsSwapImage
    {
      get => this._swapImage;
      set => this._swapImage = value;
    }

    /// <summary>
    /// Initialize fills this from the RawDataNeutral_48px resource rather than from a resource
    /// named after tables.
    /// </summary>
    public Image ItsTableImage
    {
      get => this._tableImage;
      set => this._tableImage = value;
    }

    public Image ItsTextImage
    {
      get => this._textImage;
      set => this._textImage = value;
    }
    /// <summary>
    /// Separate from ItsDeleteImage: each has its own field and its own resource, Trashcan here.
    /// </summary>
    public Image ItsTrashcanImage
    {
      get => this._trashcanImage;
      set => this._trashcanImage = value;
    }

    /// <summary>
    /// Distinct from ItsDetailsUtilizationImage; Initialize loads this from
    /// SpectrumUtilizationGrey_48px.
    /// </summary>
    public Image ItsUtilizationImage
    {
      get => this._utilizationImage;
      set => this._utilizationImage = value;
    }
    /// <summary>
    /// Video category image.
    /// </summary>
    public Image ItsVideoCategoryImage
    {
      get => this._videoCategoryImage;
      set => this._videoCategoryImage = value;
    }
    /// <summary>
    /// Wi-Fi category image.
    /// </summary>
    public Image ItsWifiCategoryImage
    {
      get => this._wifiCategoryImage;
      set => this._wifiCategoryImage = value;
    }
    /// <summary>
    /// Back arrow image.
    /// </summary>
    public Image ItsBackImage
    {
      get => this._backImage;
      set => this._backImage = value;
    }
    /// <summary>
    /// next arrow image.
    /// </summary>
    public Image ItsNextImage
    {
      get => this._nextImage;
      set => this._nextImage = value;
    }
    /// <summary>
    /// Jump to min/max image.
    /// </summary>
    public Image ItsJumpToImage
    {
      get => this._jumpToImage;
      set => this._jumpToImage = value;
    }

    /// <summary>
    /// Stores the image as given; Initialize fills it from the ChacoReport_36px resource.
    /// </summary>
    public Image ItsReportImage
    {
      get => this._reportImage;
      set => this._reportImage = value;
    }

    public Image ItsAcceptImage { 
      get => this._acceptImage; 
      set => this._acceptImage = value; 
    }

    /// <summary>
    /// Stores the image as given; Initialize fills it from the ConnectedClient_36px resource.
    /// </summary>
    public Image ItsConnectedImage
    {
      get => this._connectedImage;
      set => this._connectedImage = value;
    }

    /// <summary>
    /// Initialize fills this from HandCursorIconWhiteColor_50px; it is the last property assigned
    /// there.
    /// </summary>
    public Image ItsSnapshotTabImage
    {
      get => this._snapshotTabImage;
      set => this._snapshotTabImage = value;
    }
    #endregion

    /// <summary>
    /// Reads the image collection from the embedded resources.
    /// </summary>
    protected virtual void Initialize()
    {
      // Each line builds a new Bitmap from the embedded resource through the Bitmap(Image)
      // constructor, so the scheme holds its own bitmaps rather than the resource objects. No line
      // reads another property, so the order of assignments does not matter. If any resource load
      // or Bitmap construction throws, the exception leaves the constructor and no scheme is
      // returned.
      this.ItsMoreInfoImage = new Bitmap(Properties.Resources.MorePurpleInfoButtonBlueActive_50px);
      this.ItsAudioCategoryImage = new Bitmap(Properties.Resources.AudioIconNeutral_150px);
      // Assigns through the protected setter, which is reachable here because Initialize belongs
      // to this class.
      this.ItsAverageImage = new System.Drawing.Bitmap(Properties.Resources.LegendAverageNeutral_36px); ;
      this.ItsBluetoothCategoryImage = new Bitmap(Properties.Resources.Bluetooth_Icon);
      this.ItsClipboardImage = new System.Drawing.Bitmap(Properties.Resources.Clipboard_36px);
      this.ItsCurrentImage = new System.Drawing.Bitmap(Properties.Resources.LegendLastNeutral_36px);
      this.ItsDeleteImage = new Bitmap(Properties.Resources.DeleteNeutral_48px);
      // The ten ItsDetails images are assigned one after another from here through
      // ItsDetailsUtilizationImage.
      this.ItsDetailsChannelsImage = new Bitmap(Properties.Resources.DetailsChannelTitleIcon_White);
      this.ItsDetailsDeviceFinderImage = new Bitmap(Properties.Resources.DetailsDeviceFinderTitleIcon_White);
      this.ItsDetailsInterferersImage = new Bitmap(Properties.Resources.DetailsInterferersTitleIcon_White);
      this.ItsDetailsLabImage = new Bitmap(Properties.Resources.DetailsLabTitleIcon_White);
      this.ItsDetailsLearnImage = new Bitmap(Properties.Resources.DetailsLearnTitleIcon_White);
      this.ItsDetailsMarkersImage = new Bitmap(Properties.Resources.DetailsFeedTitleIcon_White);
      this.ItsDetailsNetworkGraphImage = new Bitmap(Properties.Resources.DetailsNetworkGraphTitleIcon_White);
      this.ItsDetailsNetworkTableImage = new Bitmap(Properties.Resources.DetailsNetworkTableTitleIcon_White);
      this.ItsDetailsNotesImage = new Bitmap(Properties.Resources.DetailsNotesTitleIcon_White);
      this.ItsDetailsUtilizationImage = new Bitmap(Properties.Resources.DetailsUtilizationTitleIcon_White);
      this.ItsEditPropertiesImage = new Bitmap(Properties.Resources.EditPropertiesNeutral_48px);
      this.ItsFastForwardActiveImage = new Bitmap(Properties.Resources.FastForwardActive_48px);
      this.ItsFastForwardNeutralImage = new Bitmap(Properties.Resources.FastForwardNeutral_48px);
      this.ItsGraphImage = new Bitmap(Properties.Resources.GraphNeutral_48px);
      this.ItsHamburgerImage = new System.Drawing.Bitmap(Properties.Resources.Hamburger_26px);
      this.ItsHidCategoryImage = new Bitmap(Properties.Resources.HidIconNeutral_150px);
      this.ItsInspectorImage = new Bitmap(Properties.Resources.InspectorNeutral_48px);
      this.ItsMaxImage = new System.Drawing.Bitmap(Properties.Resources.LegendMaxNeutral_36px);
      this.ItsMinusImage = new System.Drawing.Bitmap(Properties.Resources.Minus);
      this.ItsPlusImage = new Bitmap(Properties.Resources.Plus);
      this.ItsNetworksImage = new Bitmap(Properties.Resources.NetworksNeutral_48px);
      this.ItsOtherCategoryImage = new Bitmap(Properties.Resources.OtherIcon_Icon);
      this.ItsPencilImage = new Bitmap(Properties.Resources.Details_Pencil);
      this.ItsPauseActiveImage = new Bitmap(Properties.Resources.PauseActive_48px);
      this.ItsPauseNeutralImage = new Bitmap(Properties.Resources.PauseNeutral_48px);
      this.ItsPlayActiveImage = new Bitmap(Properties.Resources.PlayActive_48px);
      this.ItsPlayNeutralImage = new Bitmap(Properties.Resources.PlayNeutral_48px);
      this.ItsResnapImage = new Bitmap(Properties.Resources.Iperf_Resnap);
      // The three resume playback variants are loaded together, each from a distinct resource.
      this.ItsResumePlaybackNeutralImage = new Bitmap(Properties.Resources.ResumePlaybackNeutral_48px);
      this.ItsResumePlaybackActiveImage = new Bitmap(Properties.Resources.ResumePlaybackActive_48px);
      this.ItsResumePlaybackDisabledImage = new Bitmap(Properties.Resources.ResumePlaybackDisabled_48px);
      this.ItsRewindNeutralImage = new Bitmap(Properties.Resources.RewindNeutral_48px);
      // Sets the property spelled ItsRewindAcitveImage, which stores into _rewindActiveImage.
      this.ItsRewindAcitveImage = new System.Drawing.Bitmap(Properties.Resources.RewindActive_48px);
      this.ItsReportImage = new System.Drawing.Bitmap(Properties.Resources.ChacoReport_36px);
      this.ItsTextImage = new System.Drawing.Bitmap(Properties.Resources.TextNeutral_36px);
      this.ItsTrashcanImage = new System.Drawing.Bitmap(Properties.Resources.Trashcan);
      this.ItsSortAscendingImage = new Bitmap(Properties.Resources.SortUp);
      this.ItsSortDescendingImage = new Bitmap(Properties.Resources.SortDown);
      this.ItsSwapImage = new Bitmap(Properties.Resources.SwapBlueArrows);
      this.ItsTableImage = new Bitmap(Properties.Resources.RawDataNeutral_48px);
      // ItsUtilizationImage uses a grey resource, while ItsDetailsUtilizationImage above uses a
      // _White one; the two stay independent.
      this.ItsUtilizationImage = new Bitmap(Properties.Resources.SpectrumUtilizationGrey_48px);
      this.ItsVideoCategoryImage = new Bitmap(Properties.Resources.VideoIconNeutral_150px);
      this.ItsWifiCategoryImage = new Bitmap(Properties.Resources.WifiIcon_Icon);
      this.ItsBackImage = new Bitmap(Properties.Resources.Spectrum_Full_Screen_Close);
      this.ItsNextImage = new Bitmap(Properties.Resources.Left_Arrow);
      this.ItsJumpToImage = new Bitmap(Properties.Resources.JumpTo);
      // ItsAddReportBlockImage is declared first but assigned near the end; because the
      // assignments are independent, its placement does not change the result.
      this.ItsAddReportBlockImage = new System.Drawing.Bitmap(Properties.Resources.DocumentPlus);
      this.ItsAcceptImage = new System.Drawing.Bitmap(Properties.Resources.Accept);
      this.ItsConnectedImage = new System.Drawing.Bitmap(Properties.Resources.ConnectedClient_36px);
      // Last of 57 assignments, one per field. A new image property needs a field, a property and
      // a line here; without the line, its getter returns null until a caller sets it.
      this.ItsSnapshotTabImage = new Bitmap(Properties.Resources.HandCursorIconWhiteColor_50px);
    }
  }
}

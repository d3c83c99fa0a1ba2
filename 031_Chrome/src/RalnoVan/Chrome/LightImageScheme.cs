/*
 * Supplies the light scheme's icon set by pointing each icon property at an image from the Images
 * resource class, mostly in normal, hover and push variants. It derives from DarkImageScheme and
 * overrides Initialize to make these assignments, and its constructor adds nothing beyond the base
 * constructor. Several buttons share one set of images, so replacing a single resource changes
 * every button that uses it.
 */
using RalnoVan.Chrome.Resources;

namespace RalnoVan.Chrome
{
    public partial class LightImageScheme : DarkImageScheme
    {
        public LightImageScheme() : base()
        {}

        /// <summary>
        /// Does not call base.Initialize, so none of the dark scheme's own assignments run through
        /// this override. Each button gets its normal, hover and push images together, so all three
        /// states change as one group.
        /// </summary>
        protected override void Initialize()
        {
            SettingsIcon = Images.Settings;
            GearIconHover = Images.SettingHover;
            GearIconPush = Images.SettingPush;
            LicenseIcon = Images.License;
            LicenseIconHover = Images.LicenseHover;
            LicenseIconPush = Images.LicensePush;
            CloseIcon = Images.Close;
            CloseIconHover = Images.CloseHover;
            ClosePushIcon = Images.ClosePush;
            FileIcon = Images.File;
            FileIconHover = Images.FileHover;
            FileIconPush = Images.FilePush;
            VistumblerIcon = Images.Vistumbler;            
            VistumblerIconHover = Images.VistumblerHover;
            VistumblerIconPush = Images.VistumblerPush;
            SpectralPlotExportPlotIcon = Images.CameraDark;
            SpectralPlotExportPlotIconHover = Images.CameraHoverDark;
            SpectralPlotExportPlotIconPush = Images.CameraPushDark;
            SpectralPlotHideIcon = Images.ArrowExpandAltHoverDark;
            SpectralPlotHideIconHover = Images.ArrorCollapseAltHover;
            SpectralPlotHideIconPush = Images.ArrorCollapseAltPushDark;

            // The noise-line image is the only entry here with no hover or push variant.
            SpectralPlotNoiseLineImage = Images.NoiseLine;
            // The time plot's export button uses the same camera images as the spectral plot's, so
            // both export buttons always look alike.
            TimePlotExportPlotIcon = Images.CameraDark;
            TimePlotExportPlotIconHover = Images.CameraHoverDark;
            TimePlotExportPlotIconPush = Images.CameraPushDark;
            TimePlotHideIcon = Images.ArrowCollapseDark;
            TimePlotHideIconHover = Images.ArrorCollapseHoverDark;
            TimePlotHideIconPush = Images.ArrorCollapsePushDark;
            TimePlotOverlayAvgCurveIcon = Images.OverlayAvgCurveLightSchemeEnabled;
            TimePlotOverlayAvgCurveIconHover = Images.OverlayAvgCurveLightSchemeHover;
            TimePlotOverlayAvgCurveIconPush = Images.OverlayAvgCurveLightSchemePush;
            TimePlotOverlayMaxCurveIcon = Images.OverlayMaxCurveLightSchemeEnabled;
            TimePlotOverlayMaxCurveIconHover = Images.OverlayMaxCurveLightSchemeHover;
            TimePlotOverlayMaxCurveIconPush = Images.OverlayMaxCurveLightSchemePush;
            //Personality Dropper
            PersonalitySelectAcceptButtonIcon = Images.Accept;
            PersonalitySelectAcceptButtonIconHover = Images.AcceptHover;
            PersonalitySelectAcceptButtonIconPush = Images.AcceptPush;
            // Reuses the Close images of the main close button, so the personality selector's
            // close button matches it in every state.
            PersonalitySelectCloseButtonIcon = Images.Close;
            PersonalitySelectCloseButtonIconHover = Images.CloseHover;
            PersonalitySelectCloseButtonIconPush = Images.ClosePush;
        }
    }
}

using System.Drawing;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// The light theme's own icons, set by Initialize.
    /// </summary>
    public partial class LightImageScheme
    {
        public Bitmap CloseIcon { get; protected set; }

        public Bitmap CloseIconHover { get; protected set; }

        public Bitmap ClosePushIcon { get; protected set; }

        public Bitmap FileIcon { get; protected set; }

        public Bitmap FileIconHover { get; protected set; }

        public Bitmap FileIconPush { get; protected set; }

        public Bitmap GearIconHover { get; protected set; }

        public Bitmap GearIconPush { get; protected set; }

        public Bitmap LicenseIcon { get; protected set; }

        public Bitmap LicenseIconHover { get; protected set; }

        public Bitmap LicenseIconPush { get; protected set; }

        public Bitmap PersonalitySelectAcceptButtonIcon { get; protected set; }

        public Bitmap PersonalitySelectAcceptButtonIconHover { get; protected set; }

        public Bitmap PersonalitySelectAcceptButtonIconPush { get; protected set; }

        public Bitmap PersonalitySelectCloseButtonIcon { get; protected set; }

        public Bitmap PersonalitySelectCloseButtonIconHover { get; protected set; }

        public Bitmap PersonalitySelectCloseButtonIconPush { get; protected set; }

        public Bitmap SettingsIcon { get; protected set; }

        public Bitmap SpectralPlotExportPlotIcon { get; protected set; }

        public Bitmap SpectralPlotExportPlotIconHover { get; protected set; }

        public Bitmap SpectralPlotExportPlotIconPush { get; protected set; }

        public Bitmap SpectralPlotHideIcon { get; protected set; }

        public Bitmap SpectralPlotHideIconHover { get; protected set; }

        public Bitmap SpectralPlotHideIconPush { get; protected set; }

        public Bitmap SpectralPlotNoiseLineImage { get; protected set; }

        public Bitmap TimePlotExportPlotIcon { get; protected set; }

        public Bitmap TimePlotExportPlotIconHover { get; protected set; }

        public Bitmap TimePlotExportPlotIconPush { get; protected set; }

        public Bitmap TimePlotHideIcon { get; protected set; }

        public Bitmap TimePlotHideIconHover { get; protected set; }

        public Bitmap TimePlotHideIconPush { get; protected set; }

        public Bitmap TimePlotOverlayAvgCurveIcon { get; protected set; }

        public Bitmap TimePlotOverlayAvgCurveIconHover { get; protected set; }

        public Bitmap TimePlotOverlayAvgCurveIconPush { get; protected set; }

        public Bitmap TimePlotOverlayMaxCurveIcon { get; protected set; }

        public Bitmap TimePlotOverlayMaxCurveIconHover { get; protected set; }

        public Bitmap TimePlotOverlayMaxCurveIconPush { get; protected set; }

        public Bitmap VistumblerIcon { get; protected set; }

        public Bitmap VistumblerIconHover { get; protected set; }

        public Bitmap VistumblerIconPush { get; protected set; }
    }
}

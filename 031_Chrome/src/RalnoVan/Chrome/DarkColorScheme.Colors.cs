using Color = System.Drawing.Color;

namespace RalnoVan.Chrome
{
  /// <summary>
  /// The dark theme's own colours, set by SetupColors and ReadColors.
  /// </summary>
  public partial class DarkColorScheme
  {
    public Color UtilityOverlayStyles { get; protected set; }

    public Color AggregationBorderColor { get; protected set; }

    public Color MaxTextColor { get; protected set; }

    public Color MinTextColor { get; protected set; }
  }
}

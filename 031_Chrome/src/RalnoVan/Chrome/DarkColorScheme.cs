/*
 * Supplies a dark colour scheme that draws on three sources: one overlay colour fixed in code,
 * three colours read from default settings when the object is built, and three line colours that
 * are saved back to default settings each time they are assigned. The settings accessor is stored
 * first because ReadColors and the setters depend on it.
 */
using RalnoVan.Infrastructure.Interfaces;
using System.Drawing;
using System.Windows.Media;
using Color = System.Drawing.Color;

namespace RalnoVan.Chrome
{
  public partial class DarkColorScheme : AbstractColorScheme
  {
    #region Ioc

    private readonly IAppSettingsAccessor _settingsAccessor;

    #endregion
    #region Constructors

    public DarkColorScheme(IAppSettingsAccessor settingsAccessor)
    {
      _settingsAccessor = settingsAccessor;
      this.SetupColors();
      ReadColors();
    }

    #endregion

    #region Colors

    #region Setup Colors

    /// <summary>
    /// FromArgb with three components yields an opaque colour, here red, green and blue of 120 with
    /// alpha 255.
    /// </summary>
    private void SetupColors() =>
      UtilityOverlayStyles = Color.FromArgb(120, 120, 120);


    #endregion
    #region Read Colors

    private void ReadColors()
    {
      AggregationBorderColor = _settingsAccessor.ReadDefaultSetting<System.Drawing.Color>("AggregationBorderColor");
      MaxTextColor = _settingsAccessor.ReadDefaultSetting<Color>("MaxTextColor");
      MinTextColor = _settingsAccessor.ReadDefaultSetting<Color>("MinTextColor");
    }

    #endregion
    #region Write Colors

    /// <summary>
    /// The setter caches the value, then persists it under AverageLineColor; the getter returns
    /// only the cached field.
    /// </summary>
    public override Color ItsDefaultAverageLineColor
    {
      get => this._defaultAverageLineColor;
      set
      {
        this._defaultAverageLineColor = value;
        _settingsAccessor.WriteDefaultSetting<System.Drawing.Color>("AverageLineColor", value);
      }
    }

    public override Color ItsDefaultCurrentLineColor
    {
      get => this._defaultCurrentLineColor;
      set
      {
        this._defaultCurrentLineColor = value;
        _settingsAccessor.WriteDefaultSetting<System.Drawing.Color>("CurrentLineColor", value);
      }
    }

    public override Color ItsDefaultMaxLineColor
    {
      get => this._defaultMaxLineColor;
      set
      {
        this._defaultMaxLineColor = value;
        _settingsAccessor.WriteDefaultSetting<System.Drawing.Color>("MaxLineColor", value);
      }
    }

    #endregion
    #endregion
  }
}

using System.Drawing;
using RalnoVan.Controller;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.View.DataContext;

namespace RalnoVan.Interface
{
  /// <summary>
  /// An interface for calculating how many pixels things will take up given
  /// an rendering context.
  /// </summary>
  public interface ICanvasPixelsCalculator
  {
    /// <summary>
    /// Get set the Frequency descriptor to determine ranges of the graph.
    /// </summary>
    FrequencyDescriptor ItsFrequencyDescriptor { get; set; }

    /// <summary>
    /// Get set the amplitude definitions of the 
    /// </summary>
    AmplitudeDefinition ItsAmplitudeDefinition { get; set; }

    /// <summary> 
    /// Get/set the Config Data Definition.
    /// </summary>
    ConfigDataDefinition ItsConfigDataDefinition { get; set; }


    /// <summary>
    /// Calculate the pixel number at mhz.
    /// </summary>
    /// <param name="rect">Size of the image.</param>
    /// <param name="freq">Frequency.</param>
    float PixelAtMhz(Rectangle rect, float freq);

    /// <summary>
    /// Get the number of pixels that will be composing 1 megahertz.
    /// </summary>
    /// <param name="rect">The image size.</param>
    /// <returns>Number of pixels per 1 MHz.</returns>
    float GetPixelsPerMhz(Rectangle rect);

    /// <summary>
    /// Get the number of pixels that will be composing 1dbm.
    /// </summary>
    /// <param name="rect">The image size.</param>
    /// <returns>Number of pixels per 1 dbm.</returns>
    float GetPixelsPerDbm(Rectangle rect);

    /// <summary>
    /// Get the number of pixels that will be composing 1rssi.
    /// </summary>
    /// <param name="rect">The image size.</param>
    /// <returns>Number of pixels per 1 rssi.</returns>
    float GetPixelsPerRssi(Rectangle rect);

    /// <summary>
    /// Get the number of pixels that will be composing 1step.
    /// </summary>
    /// <param name="rect">The image size.</param>
    /// <returns>Number of pixels per 1 step.</returns>
    float GetPixelsPerStep(Rectangle rect);

    /// <summary>
    /// Given a point on the canvas, return the mhz of what would be drawn
    /// at that point.
    /// </summary>
    /// <param name="rect">The size of the canvas</param>
    /// <param name="pixel">The point on the canvas.</param>
    /// <returns>The mhz of the data drawn at that point.</returns>
    float MhzAtRelativePixel(Rectangle rect, int pixel);

    /// <summary>
    /// Calculate the pixel height a point into an RssiContainer by recalculating
    /// it with regards to the given rectangle.
    /// </summary>
    /// <param name="rect">The rect to use as the container.</param>
    /// <param name="signal">An rssi value to get a point from.</param>
    float CalcNetworkHeightInPixels(Rectangle rect, int signal);

    /// <summary>
    /// Calculate whether the center of a BSSID will fit in the current view.
    /// </summary>
    /// <param name="bssid">The BSSID.</param>
    bool BssidIsFullyInView(IAccessPoint bssid);

    /// <summary>
    /// Calculate the pixel point associated with a given rssi.
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    /// <param name="rssi">The RSSI.</param>
    float PixelAtRssi(Rectangle rect, float rssi);
  }
}

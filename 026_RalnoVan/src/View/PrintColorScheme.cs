/*
 * Supplies a white-background colour scheme, with black axes and labels, grey overlay text and a
 * light fill for the configured range.
 */
using System.Drawing;

namespace RalnoVan.View {
  public sealed class PrintColorScheme : ColorScheme {
    public PrintColorScheme() {
      BackColor = Color.White;
      GraphBackColor = Color.White;
      GraphBorderColor = Color.Black;
      OverlayFillColor = Color.White;
      OverlayTextColor = Color.FromArgb(100, 100, 100);
      XAxisColor = Color.Black;
      YAxisColor = XAxisColor;
      LabelForeColor = XAxisColor;
      MaxLineColor = Color.FromArgb(200, 200, 200);
      ConfigFillColor = Color.FromArgb(240, 240, 240);
      // With this false, OutlineView inverts the score grey, so higher-scoring transmitters draw
      // darker.
      TransmittersWhiteOnBlack = false;
    }
  }
}

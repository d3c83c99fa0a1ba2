/*
 * Renders the horizontal channel axis of a network graph into a frozen WPF bitmap using SkiaSharp.
 * GetBitmap clears a transparent canvas, draws a 2-pixel line along the top, then
 * DrawChannelLabels maps each chosen channel to a pixel column through the ndsi coordinate helper
 * and draws a tick, a number and, for channels some adapter is on, a coloured marker. Labels are
 * thinned to a stride that fits the width, and any label that would overlap the one before it is
 * skipped. The last channel gets a separate pass and is drawn only if it clears both its neighbour
 * and the right edge.
 */
using RalnoVan.Inssider.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.Inssider.Drawing;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using SkiaSharp;
using SkiaSharp.Views.WPF;
using RalnoVan.NetworksPresenter.Windows.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
  public partial class XAxisDrawableData : IDrawableData
  {
    private readonly NetworkDrawingSizeInitializer ndsi;
    private readonly ChannelBand channelBand;
    private readonly NetworkGraphYAxisAlignmentEnum yAxisAlignmentEnum;
    private readonly List<Channel> channelList;
    /// <summary>
    /// Indexed by adapter; entry i is compared against each labelled channel, and a match draws a
    /// marker in adapter i's colour.
    /// </summary>
    private List<Channel> currentChannels;
    private FormattedText maxRSSILabel;
    private readonly Typeface typeFaceRubik;
    private readonly Typeface typeFaceRubikSemiBold;
    private readonly float ScalingFactor;
    /// <summary>
    /// Set to 10 times the scaling factor and used as the label text size, not as a line width.
    /// </summary>
    private float ticketWidth;

    public XAxisDrawableData(NetworkDrawingSizeInitializer ndsi, ChannelBand channelBand, float scalingFactor, List<Channel> channelList,
                        List<Channel> currentChannels)
    {
      this.ndsi = ndsi;
      this.channelBand = channelBand;

      // Fixed for every band; it is only passed to GetLowerXCenter.
      this.yAxisAlignmentEnum = NetworkGraphYAxisAlignmentEnum.TwoPointFourGhz;

      typeFaceRubik = new Typeface(new FontFamily("Rubik"),
          FontStyles.Normal,
          FontWeights.Normal,
          FontStretches.Normal);

      typeFaceRubikSemiBold = typeFaceRubik;

      this.channelList = channelList;
      ticketWidth = (float)(10 * scalingFactor);
      this.currentChannels = currentChannels;
      ScalingFactor = scalingFactor;
    }

    public BitmapSource GetBitmap(SizeParameters sizeParameters)
    {
      // A zero or negative size yields null instead of a bitmap, so callers must handle a missing
      // image.
      if (sizeParameters.ItsHeight <= 0 || sizeParameters.ItsWidth <= 0) return null;
      Color textColor = StaticColorService.ItsDefaultAxisColor;
      Color backgroundColor = StaticColorService.ItsGoodSignalColor;

      using (SKBitmap bitmap = new SKBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
      {
        using (SKCanvas canvas = new SKCanvas(bitmap))
        {
          canvas.Clear(SKColors.Transparent);

          DrawTopLine(sizeParameters, canvas, textColor);
          DrawChannelLabels(sizeParameters, canvas, textColor, backgroundColor);
        }

        // Freezing the converted bitmap makes it read-only, so WPF can use it from threads other
        // than the one that built it.
        bitmap.NotifyPixelsChanged();
        WriteableBitmap writeableBitmap = bitmap.ToWriteableBitmap();
        writeableBitmap.Freeze();
        return writeableBitmap;
      }
    }

    private void DrawChannelLabels(SizeParameters sizeParameters, SKCanvas canvas, Color textColor, Color backgroundColor)
    {
      float lowerXCenter = ndsi.GetLowerXCenter(channelBand, yAxisAlignmentEnum);
      float upperXCenter = ndsi.GetUpperXCenter(channelBand);

      if (channelBand == ChannelBand.Ghz5)
      {
        // On 5 GHz the coordinate range widens on both sides by 1464 divided by the pixel width,
        // so the wider the bitmap, the smaller the extra margin.
        lowerXCenter -= (1464f / (float)sizeParameters.ItsWidth);
        upperXCenter += (1464f / (float)sizeParameters.ItsWidth);
      }

      // Pixels per coordinate unit; a label's column is (GetXCoordinate(channel) - lowerXCenter)
      // times this value.
      float scalingFactor = sizeParameters.ItsWidth / (upperXCenter - lowerXCenter);

      // Returning here also protects the channelList[Count - 1] lookups below, which need at least
      // one channel.
      if (!(channelList.Count > 0)) { return; }

      var labelPaint = new SKPaint();
      labelPaint.Color = new SKColor(backgroundColor.R, backgroundColor.G, backgroundColor.B, backgroundColor.A);
      labelPaint.TextSize = ticketWidth;
      labelPaint.IsAntialias = true;
      labelPaint.Typeface = SKTypeface.FromFamilyName("Rubik", SKFontStyleWeight.SemiBold, SKFontStyleWidth.Normal, SKFontStyleSlant.Upright);

      try
      {
        // The last channel's number is measured and used as the width estimate for every label.
        float maxChannelWidth = labelPaint.MeasureText(channelList[channelList.Count - 1].uintValue.ToString());
        float maxTextPadding = 20;

        if (channelBand == ChannelBand.Ghz2_4)
        {
          maxTextPadding = 12;
        }

        float maxTextWidth = maxChannelWidth + maxTextPadding;

        // At least two labels are kept so the divisor below is never zero. Example: width 800 and
        // maxTextWidth 40 give 20 labels; with 25 channels, ceil(24 / 19) gives 2 channels per
        // label.
        int ChannelLabelsToShow = Math.Max(2, (int)((float)sizeParameters.ItsWidth / maxTextWidth));
        int channelsPerLabel = Math.Max(1, (int)(Math.Ceiling((double)(channelList.Count - 1) / (double)(ChannelLabelsToShow - 1))));

        //Get the index of channels that will have labels
        List<int> channelLabelIndexes = new List<int>();
        // The loop stops before the final index, which the last-label block handles. Continuing
        // the example, indexes 0, 2, …, 22 are picked and index 24 is left to that block.
        for (int i = 0; i < channelList.Count - 1; i = i + channelsPerLabel)
        {
          channelLabelIndexes.Add(i);
        }
        // With a single channel the loop above never runs, so this guarantees index 0 is still
        // labelled; Distinct removes it when it is already present.
        channelLabelIndexes.Add(0);
        //Make sure no labels are duplicated
        channelLabelIndexes = channelLabelIndexes.Distinct().OrderBy(i => i).ToList();

        //Draw channel labels.
        float maxLabeltextXRightSide = float.MinValue;

        for (int i = 0; i < channelLabelIndexes.Count; i++)
        {
          int channelIndex = channelLabelIndexes[i];
          Channel channel = channelList[channelIndex];

          var labelCenterX = (ndsi.GetXCoordinate(channel) - lowerXCenter) * scalingFactor;

          uint channelUInt = channel.uintValue;
          string channelLabelText = channelUInt.ToString();

          float text_width = labelPaint.MeasureText(channelLabelText);
          float textLabelWidth = labelCenterX - text_width / 2f;

          // maxLabeltextXRightSide includes the padding, so this skips a label whose left edge
          // reaches the previous label's right edge. Example: a previous label at left 100, width
          // 20 and padding 12 stores 132; a next left edge of 118 is skipped, and one of 125 is
          // drawn.
          if (textLabelWidth <= maxLabeltextXRightSide - maxTextPadding) { continue; }

          DrawVerticalLine(canvas, textColor, labelCenterX);
          DrawAxisLabel(canvas, labelPaint, channelLabelText, labelCenterX, text_width, 0.0F, sizeParameters.ItsWidth, channelBand, true);

          maxLabeltextXRightSide = textLabelWidth + text_width + maxTextPadding;

          if (currentChannels != null)
          {
            for (int adapterIndex = 0; adapterIndex < currentChannels.Count; adapterIndex++)
            {
              if (currentChannels[adapterIndex] == channel)
              {
                DrawAdapterMarker(canvas, labelCenterX, adapterIndex);
              }
            }
          }
        }

        //Draw last label
        Channel lastChannel = channelList[channelList.Count - 1];

        uint lastChannelUInt = lastChannel.uintValue;
        string lastLabelText = lastChannelUInt.ToString();

        float lastTextWidth = labelPaint.MeasureText(lastLabelText);
        var lastLabelCenterX = (ndsi.GetXCoordinate(lastChannel) - lowerXCenter) * scalingFactor;

        // With one channel, this left edge equals the one drawn in the loop, which is not beyond
        // that label's right edge, so the label is not drawn twice.
        float lastLabelLeftSide = lastLabelCenterX - lastTextWidth / 2F;
        float lastLabelRightSide = lastLabelLeftSide + lastTextWidth;

        // Unlike the loop, this block also requires the label to end within the bitmap width.
        if (lastLabelLeftSide > maxLabeltextXRightSide - maxTextPadding && lastLabelRightSide <= sizeParameters.ItsWidth)
        {
          DrawVerticalLine(canvas, textColor, lastLabelCenterX);
          DrawAxisLabel(canvas, labelPaint, lastLabelText, lastLabelCenterX, lastTextWidth, 0.0F, sizeParameters.ItsWidth, channelBand, true);

          if (currentChannels != null)
          {
            for (int adapterIndex = 0; adapterIndex < currentChannels.Count; adapterIndex++)
            {
              if (currentChannels[adapterIndex] == lastChannel)
              {
                DrawAdapterMarker(canvas, lastLabelCenterX, adapterIndex);
              }
            }
          }
        }
      }
      finally
      {
        if (labelPaint != null)
        {
          labelPaint.Dispose();
        }
      }
    }

    internal void DrawAdapterMarker(SKCanvas graphics, float channelXCoord, int channelIndex)
    {
      // The local value shadows the field, so markers are 12 times ScalingFactor wide whatever the
      // text size is.
      float ticketWidth = 12F * ScalingFactor;

      // The caller passes the adapter's position in currentChannels, not a channel index, so each
      // adapter keeps its own colour.
      Color adapterColor = StaticColorService.GetColorForAdapter(channelIndex);

      var paintForTicketMark = new SKPaint();
      paintForTicketMark.Color = new SKColor(adapterColor.R, adapterColor.G, adapterColor.B, adapterColor.A);
      paintForTicketMark.StrokeWidth = ScalingFactor * 2;
      paintForTicketMark.Style = SKPaintStyle.Stroke;
      paintForTicketMark.IsAntialias = true;
      var paintForTic = paintForTicketMark;

      try
      {
        float penXcoordinate = channelXCoord - ticketWidth / 2;
        var endXcoordinate = channelXCoord + ticketWidth / 2;
        // y = 8 is the top of the label text, because DrawAxisLabel places the baseline at 8 minus
        // the font ascent.
        float dataYcoordinate = 8;

        graphics.DrawLine(penXcoordinate, dataYcoordinate, endXcoordinate, dataYcoordinate, paintForTic);
      }
      finally
      {
        if (paintForTic != null)
        {
          paintForTic.Dispose();
        }
      }
    }

    internal static float DrawAxisLabel(SKCanvas graphics, SKPaint font, string text, float xcenter, float text_width, float minX, int maxX, ChannelBand band, bool bold = false)
    {
      // Despite its name, this is the left edge of the centred text.
      float right_side = xcenter - text_width / 2f;

      float labelPadding = 8;
      if (band == ChannelBand.Ghz2_4)
      {
        labelPadding = 4;
      }
      else
      {
        labelPadding = 8;
      }

      // Both calls in this file pass bold as true, so these fit checks are skipped and the
      // returned next-minimum x is discarded.
      if (!bold)
      {
        //if the regular text cannot fit next to the other channels then dont draw them.
        if (right_side <= minX - labelPadding) return minX;
        if ((xcenter + text_width / 2f) >= maxX) return minX;
      }

      float nextMinX = right_side + text_width + labelPadding;

      var metric = font.FontMetrics;

      // SkiaSharp reports Ascent as a negative value, so the baseline at 8 - Ascent puts the
      // text's top at y = 8, just below the 4-pixel tick.
      graphics.DrawText(text, right_side, 8f - metric.Ascent, font);
      return nextMinX;
    }

    internal static void DrawVerticalLine(SKCanvas graphics, Color color, float ticketCenter)
    {
      var paintForTicketMark = new SKPaint();
      paintForTicketMark.Color = new SKColor(color.R, color.G, color.B, color.A);
      // The stroke width is a fixed 2 pixels and does not scale with ScalingFactor, unlike the
      // adapter markers.
      paintForTicketMark.StrokeWidth = 2;
      paintForTicketMark.Style = SKPaintStyle.Stroke;
      paintForTicketMark.IsAntialias = true;
      var paintForTic = paintForTicketMark;

      try
      {
        // The tick runs from the top line at y = 0 down 4 pixels, stopping short of the label text
        // that starts at y = 8.
        int tickHeight = 4;

        graphics.DrawLine(ticketCenter, 0, ticketCenter, tickHeight, paintForTic);
      }
      finally
      {
        if (paintForTic != null)
        {
          paintForTic.Dispose();
        }
      }
    }

    internal static void DrawTopLine(SizeParameters sizeParameters, SKCanvas canvas, Color color)
    {
      var paintForTicketMark = new SKPaint();
      paintForTicketMark.Color = new SKColor(color.R, color.G, color.B, color.A);
      paintForTicketMark.StrokeWidth = 2;
      paintForTicketMark.Style = SKPaintStyle.Stroke;
      paintForTicketMark.IsAntialias = true;
      var paintForTic = paintForTicketMark;

      try
      {
        // The line spans the full bitmap width at y = 0, so the axis appears even when no channel
        // labels are drawn.
        canvas.DrawLine(0, 0, sizeParameters.ItsWidth, 0, paintForTic);
      }
      finally
      {
        if (paintForTic != null)
        {
          paintForTic.Dispose();
        }
      }
    }
  }
}

using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Windows.Controller;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.WiSpy.Enums;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SkiaSharp;
using SkiaSharp.Views.WPF;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
    public class DrawableImageProvider : Interfaces.IDrawableImageProvider
    {
        private readonly TonicSweepDataProcessor itsSweepDataProcessor;
        private readonly WaterfallController itsWaterfallController;

        private WaterfallDataDefinition itsWaterfallDataDefinition;

        private volatile bool itsIsBitmapCreationInProgress;
        private volatile bool itsIsTraceCreationInProgress;
        private volatile bool itsIsWaterfallCreationInProgress;

        public DrawableImageProvider(TonicSweepDataProcessor sweepDataProcessor = null, WaterfallController waterfallController = null)
        {
            itsSweepDataProcessor = sweepDataProcessor;
            itsWaterfallController = waterfallController;
        }

        public BitmapSource GetBitmapSource(SizeParameters sp)
        {
            // This is a reentrancy guard. If a build is already running, the caller gets null
            // instead of waiting. The check and the set are separate steps, so two threads
            // entering together can both pass.
            if (itsIsBitmapCreationInProgress)
            {
                return null;
            }
            itsIsBitmapCreationInProgress = true;
            try
            {
                if (itsSweepDataProcessor != null)
                {
                    var rssiFrame = itsSweepDataProcessor.GetAverageRssiFrame();
                    if (rssiFrame != null)
                    {
                        BitmapDrawableData bitmapData = new BitmapDrawableData(rssiFrame);
                        return bitmapData.GetBitmap(sp);
                    }
                }
                return null;
            }
            finally
            {
                // The flag is cleared in finally so that an exception does not block every later
                // call.
                itsIsBitmapCreationInProgress = false;
            }
        }

        public BitmapSource GetCurrentTraceBitmap(SizeParameters sizeParameters)
        {
            PointCollection tracePoints = null;
            BitmapSource tracePathData = null;
            if (itsIsTraceCreationInProgress)
            {
                return null;
            }
            // This is the same skip-if-busy guard as the bitmap path, and it uses its own flag, so
            // a trace build and a bitmap build can run at the same time.
            itsIsTraceCreationInProgress = true;
            try
            {
                if (itsSweepDataProcessor != null)
                {
                    // The last frame is only used as a presence check. The points themselves come
                    // from GetCurrentSpectralReadings.
                    var spectralReadings = itsSweepDataProcessor?.GetLastSpectralReadingFrame();
                    if (spectralReadings != null)
                    {
                        // Create the trace drawn points
                        tracePoints = CreateTracePoints(sizeParameters, itsSweepDataProcessor.GetCurrentSpectralReadings());
                        // Convert the trace points to a bitmap and return it
                        tracePathData = CreateTraceBitmapSource(tracePoints, sizeParameters);
                    }
                }
            }
            finally
            {
                itsIsTraceCreationInProgress = false;
            }
            return tracePathData;
        }

        public BitmapSource GetWaterfallBitmapSource(SizeParameters sp, bool isLiveData)
        {
            if (itsIsWaterfallCreationInProgress)
            {
                return null;
            }
            // This is the same skip-if-busy guard, cleared in the finally below.
            itsIsWaterfallCreationInProgress = true;

            try
            {
                // When the data is not live, the controller rebuilds its model before the
                // definition is read. For live data, the current definition is used as it stands.
                if (!isLiveData)
                {
                    if (itsWaterfallController != null)
                    {
                        itsWaterfallController.RebuildModel();
                    }
                }

                itsWaterfallDataDefinition = itsWaterfallController?.ItsWaterfallDataDefinition;
                if (itsWaterfallDataDefinition == null || itsSweepDataProcessor == null)
                {
                    return null;
                }

                var maxPointValue = itsWaterfallDataDefinition.ItsDeviceModelReadingsPerSweep;
                int expectedCeilingRssi = itsWaterfallDataDefinition.ItsExpectedCeilingRssi;
                int expectedNoiseFloorRssi = itsWaterfallDataDefinition.ItsExpectedNoiseFloorRssi;
                // Indexed as [row = reading within a sweep, column = waterfall line]. Every cell
                // starts at 0 and is only overwritten for readings that are mapped.
                var arrayOfFloats2D = new float[maxPointValue, itsWaterfallDataDefinition.ItsNumberOfWaterfallLines];
                // Images are only built when the map holds at least as many entries as there are
                // waterfall lines. Otherwise the method returns null.
                if (itsWaterfallDataDefinition.ItsRssiMap.Count >= itsWaterfallDataDefinition.ItsNumberOfWaterfallLines)
                {
                    //Address Offset
                    int addressOffset = 0;
                    // On this hardware the first bytes of each stored sweep are skipped, so row 0
                    // reads from the offset.
                    if (HardwareVersion.MetaBypass == itsSweepDataProcessor.GetHardwareVersion())
                    {
                        //From HW, the lower 13 unused bytes need to be accounted for.
                        addressOffset = HardwareConstants.ITS_RSSI_UNUSED_BYTES;
                    }
                    //Convert to a float array using a look up table.
                    Color[] waterfallColors;
                    if (StaticColorService.GetUseBastetColors())
                    {
                        waterfallColors = StaticColorService.ItsWaterfallColors;
                    }
                    else
                    {
                        waterfallColors = StaticColorService.ItsNetStumblerColors;
                    }
                    int lookUpTableSize = waterfallColors.Length;
                    // The cache holds one slot per RSSI step between the noise floor and the
                    // ceiling. A slot value of 0 means "not computed yet", so any reading that
                    // maps to 0 is worked out again each time it is met.
                    int[] rssiReadingsLookUpTable = new int[expectedCeilingRssi - expectedNoiseFloorRssi];
                    //use itsDeviceModelReadingsPerSweep so if we have changed frequency in the middle of a sweep, we don't copy into an array going out-of-bounds.

                    int row;
                    for (int column = 0; column < itsWaterfallDataDefinition.ItsNumberOfWaterfallLines; column++)
                    {
                        for (row = 0; row < maxPointValue; row++)
                        {
                            var addressValue = row + addressOffset;
                            // Stops when a stored sweep is shorter than the offset plus the
                            // current readings per sweep. This can happen when the readings count
                            // changed between sweeps.
                            if (addressValue >= itsWaterfallDataDefinition.ItsRssiMap[column].Length)
                            {
                                break;
                            }

                            // Readings are shifted so the noise floor becomes index 0. For
                            // example, a floor of 40 and a reading of 55 give index 15.
                            int rssi_LUTIndex = itsWaterfallDataDefinition.ItsRssiMap[column][addressValue] - expectedNoiseFloorRssi;
                            // Readings at or above the ceiling are clamped to the last slot, so
                            // strong signals take the top colour.
                            if (rssi_LUTIndex > rssiReadingsLookUpTable.Length - 1)
                            {
                                //Keep the rssi from throwing us out of the array bounds.
                                rssi_LUTIndex = rssiReadingsLookUpTable.Length - 1;
                            }
                            // A reading below the noise floor is clamped to the first slot, so
                            // weak signals take the lowest colour.
                            if (rssi_LUTIndex < 0)
                            {
                                rssi_LUTIndex = 0;
                            }
                            int discreteRssiReading = rssiReadingsLookUpTable[rssi_LUTIndex];

                            //If it's zero, we have to make calculations. Otherwise we use the saved value.
                            if (discreteRssiReading == 0)
                            {
                                var rssiLutIndex = 
                                    rssi_LUTIndex;
                                
                                rssiReadingsLookUpTable[rssi_LUTIndex] = discreteRssiReading =
                                    MathHelperService.LinearTransformToArraySize
                                        (rssiLutIndex, lookUpTableSize, expectedCeilingRssi - expectedNoiseFloorRssi);
                            }
                            arrayOfFloats2D[row, column] = discreteRssiReading;
                        }
                    }

                    if (arrayOfFloats2D != null)
                    {
                        BitmapDrawableData bitmapData = new BitmapDrawableData(arrayOfFloats2D);
                        var waterfallWriteableBitmap = bitmapData.GetBitmap(sp);
                        return CreateWaterfallBitmapSource(sp, waterfallWriteableBitmap);
                    }
                }
                return null;
            }
            finally
            {
                itsIsWaterfallCreationInProgress = false;
            }
        }

        private PointCollection CreateTracePoints(SizeParameters sizeParams, float[] spectralReadings)
        {
            //Get a set of canvas points to represent the spectral readings
            PointCollection tracePoints = new PointCollection();

            int count = spectralReadings.Length;
            // Readings are mapped between these fixed bounds. 208 is drawn at the top edge and 68
            // at the bottom edge; values outside that range fall off the canvas.
            int maxTraceValue = 208;
            int minTraceValue = 68;

            // Negative sizes are clamped to 0, which puts every point at the origin.
            int width = Math.Max(sizeParams.ItsWidth, 0);
            int height = Math.Max(sizeParams.ItsHeight, 0);
            var effectiveSize = new Rect(0, 0, width, height);

            // Spreads the points across the full width, so the first point is at x = 0 and the
            // last at x = width. A single reading divides by zero and gives a non-finite x.
            float xIncrement = (float)(effectiveSize.Width / (count - 1));
            // For example, a height of 280 gives 280 / 140 = 2 pixels per unit, so a reading of
            // 138 lands at y = 280 - 70 * 2 = 140.
            float yRatio = (float)(effectiveSize.Height / (maxTraceValue - minTraceValue));

            for (int row = 0; row < count; row++)
            {
                float tracePointX = (float)(effectiveSize.Left + row * xIncrement);
                //lower = higher
                float tracePointY = (float)(effectiveSize.Bottom - (spectralReadings[row] - minTraceValue) * yRatio);

                var pt = new Point(tracePointX, tracePointY);
                tracePoints.Add(pt);
            }
           
            return tracePoints;
        }

        /// <summary>
        /// This method takes this calculated trace data, and converts it into a trimmed image.  SkiaSharp is used
        /// to create a bitmap of the transparent space for the trimmed image.  The points are then utilized
        /// to create lines between the data points collected in the trace.
        /// </summary>
        /// <param name="points">Points that represent the calculated trace</param>
        /// <param name="sizeParams">Size of the source data being represented</param>
        /// <returns>Trace data that represents the latest scan sweep</returns>
        private BitmapSource CreateTraceBitmapSource(PointCollection points, SizeParameters sizeParams)
        {
            //Create a SkiaSharp image of the entire canvas
            using (var skBitmap = new SKBitmap(sizeParams.ItsWidth, 
                        sizeParams.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
            {
                using (var drawingContext = new SKCanvas(skBitmap))
                {
                    //Clear the entire canvas
                    drawingContext.Clear(SKColors.Transparent);

                    // At least two points are needed to draw a segment. Otherwise the bitmap stays
                    // fully transparent.
                    if (points != null && points.Count > 1)
                    {
                        Color color = StaticColorService.ItsDensityCurrentTraceColor;

                        var skPaint = new SKPaint
                        {
                            Color = new SKColor(color.R, color.G, color.B, color.A),
                            StrokeWidth = 1,
                            Style = SKPaintStyle.Stroke,
                            IsAntialias = true
                        };

                        using (skPaint)
                        {
                            for (int i = 0; i < points.Count - 1; i++)
                            {
                                Point currentPoint = points[i];
                                Point nextPoint = points[i + 1];
                                drawingContext.DrawLine((float)currentPoint.X, (float)currentPoint.Y,
                                    (float)nextPoint.X, (float)nextPoint.Y, skPaint);
                            }
                        }
                    }
                }

                //Create a WriteableBitmap from the SKBitmap
                skBitmap.NotifyPixelsChanged();
                // The SKBitmap is disposed when the using block ends, so the pixels have to be
                // copied into the WPF bitmap before it is returned.
                var waterfallBitmap = skBitmap.ToWriteableBitmap();

                //Freeze the bitmap so it can be used on another thread
                waterfallBitmap.Freeze();

                return waterfallBitmap;
            }
        }

        private BitmapSource CreateWaterfallBitmapSource(SizeParameters sizeParams, BitmapSource source)
        {
            //Check if the BitmapSource is null before touching it
            if (source == null)
            {
                return null;
            }
            // The waterfall is drawn across the full width. Despite its name, this value holds the
            // width, and it is clamped at 0.
            int hardwareWaterfallHeight = Math.Max(sizeParams.ItsWidth, 0);
            int effectiveHeight = (int)GetEffectiveHeight(sizeParams);

            //Create the canvas
            using (var skBitmap = new SKBitmap(sizeParams.ItsWidth, 
                    sizeParams.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
            {
                using (var drawingContext = new SKCanvas(skBitmap))
                {
                    //Clear the entire canvas
                    drawingContext.Clear(SKColors.Transparent);

                    SKBitmap skImageSource = source.ToSKBitmap();
                    using (skImageSource)
                    {
                        // Drawn 5 px below the top. The height grows with the number of stored
                        // lines until the canvas is full, which gives the scrolling fill effect.
                        SKRect imageRect = new SKRect(0, 5, hardwareWaterfallHeight, effectiveHeight + 5);
                        SKPaint skPaint = new SKPaint();
                        // High filter quality smooths the upscaling from one pixel per reading to
                        // the canvas size.
                        skPaint.FilterQuality = SKFilterQuality.High;

                        //Draw the waterfall bitmap source in the drawing context on the canvas
                        drawingContext.DrawBitmap(
                            skImageSource,
                            imageRect,
                            skPaint);
                    }
                }

                //Convert the canvas to bitmap
                skBitmap.NotifyPixelsChanged();
                WriteableBitmap waterfallBitmap = skBitmap.ToWriteableBitmap();

                //Freeze the bitmap so it can be used on another thread
                waterfallBitmap.Freeze();

                return waterfallBitmap;
            }
        }

        /// <summary>
        /// Returns the waterfall image height in pixels from how full the line history is. factor =
        /// lines / (max - 1), so with 50 of 101 lines and a 400 px canvas it gives ceil(0.5 * 400)
        /// = 200. It reads itsWaterfallDataDefinition, so it must run only after
        /// GetWaterfallBitmapSource has assigned that field.
        /// </summary>
        private int GetEffectiveHeight(SizeParameters sizeParams)
        {
            //This is the percentage that each waterfall point represents on the display.
            float factor = (float)itsWaterfallDataDefinition.ItsNumberOfWaterfallLines /
                            (float)(itsWaterfallDataDefinition.ItsMaxWaterfallLines - 1);

            // Once the line count reaches max - 1, the factor is 1 or more and the image is
            // stretched to the full canvas height, clamped at 0.
            if (factor >= 1)
            {
                //If the bitmap has more pixels than canvas points, then do NOT scroll vertically.  All data will
                //still be represented, so scrolling is not needed yet.  So, stretch it to the height of the window
                return Math.Max(sizeParams.ItsHeight, 0);
            }
            return (int)Math.Ceiling(factor * sizeParams.ItsHeight);
        }
    }
}

using System;
using RalnoVan.View;
using RalnoVan.Diagnostics;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Turns a normalized density map into packed color values, indexed by frequency column and
    /// rssi row.
    /// </summary>
    public class TopoColorMap
    {
        /// <summary>
        /// Map size for frequency. Since our apps are below 4000 MHz, this is all we need.
        /// </summary>
        const int MAP_SIZE_FREQUENCY = 0x1000; // 4096

        /// <summary>
        /// Map size for rssi. 256 should be enough for us to range over all expected values.
        /// </summary>
        const int MAP_SIZE_DEDUPEDRSSI = 16 * 16; // 256

        private int[,] _colorMap;
        public int[,] ItsColorMap
        {
            get { return _colorMap; }
            private set { _colorMap = value; }
        }

        private Logger ItsLogger;

        private int ItsRssiOffset;

        private int ItsReadingPerSweep;

        private float ItsDensityCutoff;


        public TopoColorMap()
        {
            ItsLogger = new Logger(this);
        }

        private const float DENSITY_CUTOFF_PERCENTAGE = 0.2f;
        private const int GRANULARITY = 100;
        private const int MAX_INDEX = GRANULARITY - 1;
        private const int MIN_DENSITY_BUCKET = 10;
        private const int MAX_DENSITY_BUCKET = 20;

        /// <summary>
        /// This is called when data settings are changed to ensure you dont
        /// index out of bounds
        /// </summary>
        /// <param name="readingPerSweep"></param>
        /// <param name="minRssi"></param>
        public void Reconfigure(int readingPerSweep, int minRssi)
        {
            ItsReadingPerSweep = readingPerSweep;
            ItsRssiOffset = minRssi;
            // A fresh map is allocated on every call, so earlier colors are dropped. More than
            // 4096 readings per sweep or rows past 255 will throw later in TranslateModel.
            ItsColorMap = new int[MAP_SIZE_FREQUENCY, MAP_SIZE_DEDUPEDRSSI];
        }

        /// <summary>
        /// First derives the density cutoff from a histogram, then colors each column from the top
        /// row down to the rssi offset.
        /// </summary>
        public void TranslateModel(float[,] normalizedDensityMap, int colorMaxRssi)
        {
            float densityPercentage = 0.07f;
            DensityColorStyle style = (DensityColorStyle)Settings.Settings.DensityColorStyle;
            int originOffset = ItsRssiOffset;

            int[] buckets = new int[GRANULARITY];
            int bucketsTotal = 0;
            // The lowest 20 rows above the offset are left out of the histogram.
            for (int rssiOffset = ItsRssiOffset + MAX_DENSITY_BUCKET; rssiOffset < normalizedDensityMap.GetLength(1); ++rssiOffset)
            {
                for (int freq = 0; freq < ItsReadingPerSweep; ++freq)
                {
                    // Scales density by 500, so 0.05 lands in bucket 25 and anything at 0.2 or
                    // more is clamped to bucket 99. Cells under 0.002 fall in bucket 0 and are not
                    // counted.
                    int bucket = (int)(normalizedDensityMap[freq, rssiOffset] * GRANULARITY / DENSITY_CUTOFF_PERCENTAGE);
                    if (bucket > 0)
                    {
                        if (GRANULARITY <= bucket)
                        {
                            bucket = MAX_INDEX;
                        }
                        buckets[bucket]++;
                        bucketsTotal++;
                    }
                }
            }

            int countBuckets = MAX_INDEX;
            int cumulativeBuckets = 0;

            // Walks down from the top bucket until about 7% of the counted cells are covered,
            // stopping at bucket 10 at the latest. With no counted cells it stops after one step,
            // at 98.
            do
            {
                cumulativeBuckets += buckets[countBuckets--];
            }
            while (cumulativeBuckets < bucketsTotal * densityPercentage && MIN_DENSITY_BUCKET < countBuckets);

            // Index 49 gives 49 * 0.2 / 100 = 0.098. The result stays between 0.02 and 0.196, so
            // it is never zero when used as a divisor.
            ItsDensityCutoff = countBuckets * DENSITY_CUTOFF_PERCENTAGE / GRANULARITY;

            //Go through each column and fill the rows in
            for (int freqNum = 0; freqNum < ItsReadingPerSweep; freqNum++)
            {
                float cumulativeDensity = 0f;

                // Rows run from the top down so that, in ARGB style, the running sum holds the
                // density at and above each row.
                for (int rssiOffset = MAP_SIZE_DEDUPEDRSSI - 1; rssiOffset >= ItsRssiOffset; rssiOffset--)
                {
                    try
                    {
                        switch (style)
                        {
                            //all hsv rainbow
                            case DensityColorStyle.Rainbow:
                                ItsColorMap[freqNum, rssiOffset] = CalculateRainbow(normalizedDensityMap[freqNum, rssiOffset], rssiOffset, originOffset, colorMaxRssi);
                                break;
                            case DensityColorStyle.Grayscale:
                                ItsColorMap[freqNum, rssiOffset] = CalculateGrayscale(normalizedDensityMap[freqNum, rssiOffset], 0f, ItsDensityCutoff);
                                break;
                            case DensityColorStyle.ARGB:
                                // Added before coloring so the current cell counts toward its own
                                // hue.
                                cumulativeDensity += normalizedDensityMap[freqNum, rssiOffset];
                                ItsColorMap[freqNum, rssiOffset] = CalculateOpacity(normalizedDensityMap[freqNum, rssiOffset], cumulativeDensity);
                                break;
                        }
                    }
                    catch (IndexOutOfRangeException e)
                    {
                        // Leaving here abandons the remaining cells, while those already written
                        // keep their new colors.
                        ItsLogger.Warn(e.ToString());
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The hue follows the rssi row (blue at the origin, red at the max rssi),
        /// the brightness follows the density
        /// </summary>
        /// <param name="normalizedDensity"></param>
        /// <param name="rssiOffset"></param>
        /// <param name="originOffset"></param>
        /// <param name="colorMaxRssi"></param>
        /// <returns></returns>
        private int CalculateRainbow(float normalizedDensity, int rssiOffset, int originOffset, int colorMaxRssi)
        {
            int colorValue = 0;
            if (normalizedDensity > 0)
            {
                double colorHue = RGBA_Mapping(rssiOffset, originOffset, colorMaxRssi);
                double colorDensity = CalculateBrightness(normalizedDensity, 0.4, ItsDensityCutoff);
                colorValue = ColorCalculator.ColorAsIntFromHSV(colorHue, 1.0D, colorDensity);
            }
            return colorValue;
        }

        /// <summary>
        /// The hue follows the normalized density between the bottom cutoff and the density distribution
        /// </summary>
        /// <param name="normalizedDensity"></param>
        /// <param name="bottomCutoff"></param>
        /// <param name="densityDistribution"></param>
        /// <returns></returns>
        private int CalculateGrayscale(float normalizedDensity, float bottomCutoff, float densityDistribution)
        {
            int colorValue = 0;
            if (normalizedDensity > 0)
            {
                // The hue runs from 240 at zero density down to 0 at the density cutoff, with
                // saturation and value kept full.
                double colorHue = RGBA_Mapping(normalizedDensity, bottomCutoff, densityDistribution);
                colorValue = ColorCalculator.ColorAsIntFromHSV(colorHue, 1.0D, 1.0D);
            }
            return colorValue;
        }

        private int CalculateOpacity(float normalizedDensity, float cumulativeDensity)
        {
            int colorValue = 0;
            // Cells stay 0 until some density has built up from the rows above.
            if (cumulativeDensity > 0)
            {
                double colorHue = RGBA_Mapping(cumulativeDensity, 0, 0.7);
                // Empty cells under a denser row still show, at a fixed brightness of 0.3.
                double colorDensity = normalizedDensity > 0 ? CalculateBrightness(normalizedDensity, 0.5, ItsDensityCutoff) : 0.3;
                colorValue = ColorCalculator.ColorAsIntFromHSV(colorHue, 1.0D, colorDensity);
            }
            return colorValue;
        }

        private double RGBA_Mapping(double value, double originOffset, double colorMaxRssi)
        {
            // Clamps to the range originOffset to colorMaxRssi and maps it linearly onto hues 240
            // down to 0. With 0 and 0.7, a value of 0.35 gives hue 120. Requires colorMaxRssi
            // above originOffset.
            if (value < originOffset)
            {
                value = originOffset;
            }
            else if (value > colorMaxRssi)
            {
                value = colorMaxRssi;
            }
            /* The hue angle winds up at 0 degrees (red), so we subtract from 240.0 (blue) */
            return 240.0 - (value - originOffset) / (colorMaxRssi - originOffset) * 240.0;
        }

        /// <summary>
        /// Scales the density against the cutoff and lifts it by the bottom cutoff.
        /// </summary>
        /// <param name="currentDensity"></param>
        /// <param name="bottomCutoff">What do we decrease the bottom by to make the graph appear darker?</param>
        /// <param name="densityCutoff">What is the cutoff point of density?</param>
        /// <returns></returns>
        private static double CalculateBrightness(double currentDensity, double bottomCutoff, double densityCutoff)
        {
            if (currentDensity > densityCutoff)
            {
                currentDensity = densityCutoff;
            }

            // Density 0.05 with cutoff 0.1 and bottom 0.4 gives 0.5 * 0.6 + 0.4 = 0.7. For
            // non-negative density the result stays between the bottom cutoff and 1.
            double brightness = (currentDensity) / densityCutoff;
            brightness = brightness * (1.0 - bottomCutoff) + bottomCutoff;

            return brightness;
        }

    }

}

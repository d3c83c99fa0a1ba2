/*
 * Maps numeric values to display colors. A value is clamped into a min–max range and turned into a
 * color in one of four ways: a computed blue-green-yellow-red ramp, a fixed 51-entry lookup table,
 * a gray level, or an alpha level on a given color. It also has a conversion from hue, saturation
 * and value to RGB, and a helper that splits a color back into those three parts. The methods keep
 * no state between calls, and the lookup table is read-only.
 */
using System;
using System.Linq;
using System.Drawing;

namespace RalnoVan.View
{
    public static class ColorCalculator
    {
        /// <summary>
        /// The table has one more entry than this count: index 0 is transparent and indices 1 to 50
        /// carry the visible ramp.
        /// </summary>
        private const int _NUM_COLOR_VALUES = 50;
        /// <summary>
        /// Entries run from dark blue through brighter blue, green and yellow to pure red at index
        /// 50. GetColorUsingLookup indexes into this table and clamps the index to 0–50.
        /// </summary>
        private static readonly Color[] _COLOR_LOOKUP = new Color[_NUM_COLOR_VALUES + 1]
                                                 {
                                                     Color.Transparent,
                                                     Color.FromArgb(0, 0, 50),
                                                     Color.FromArgb(0, 0, 60),
                                                     Color.FromArgb(0, 5, 70),
                                                     Color.FromArgb(0, 10, 80),
                                                     Color.FromArgb(0, 16, 95),
                                                     Color.FromArgb(0, 23, 110),
                                                     Color.FromArgb(0, 30, 125),
                                                     Color.FromArgb(0, 38, 140),
                                                     Color.FromArgb(0, 47, 155),
                                                     Color.FromArgb(0, 57, 175),
                                                     Color.FromArgb(0, 67, 195),
                                                     Color.FromArgb(0, 78, 215),
                                                     Color.FromArgb(0, 90, 235),
                                                     Color.FromArgb(0, 102, 255),
                                                     Color.FromArgb(0, 106, 170),
                                                     Color.FromArgb(0, 111, 150),
                                                     Color.FromArgb(0, 115, 130),
                                                     Color.FromArgb(0, 119, 115),
                                                     Color.FromArgb(0, 123, 100),
                                                     Color.FromArgb(0, 128, 85),
                                                     Color.FromArgb(0, 132, 70),
                                                     Color.FromArgb(0, 136, 55),
                                                     Color.FromArgb(0, 140, 40),
                                                     Color.FromArgb(0, 145, 25),
                                                     Color.FromArgb(0, 149, 12),
                                                     Color.FromArgb(0, 153, 0),
                                                     Color.FromArgb(13, 157, 0),
                                                     Color.FromArgb(27, 162, 0),
                                                     Color.FromArgb(41, 166, 0),
                                                     Color.FromArgb(57, 170, 0),
                                                     Color.FromArgb(73, 174, 0),
                                                     Color.FromArgb(89, 179, 0),
                                                     Color.FromArgb(107, 183, 0),
                                                     Color.FromArgb(125, 187, 0),
                                                     Color.FromArgb(143, 191, 0),
                                                     Color.FromArgb(163, 195, 0),
                                                     Color.FromArgb(183, 200, 0),
                                                     Color.FromArgb(204, 204, 0),
                                                     Color.FromArgb(208, 191, 0),
                                                     Color.FromArgb(212, 177, 0),
                                                     Color.FromArgb(217, 163, 0),
                                                     Color.FromArgb(221, 147, 0),
                                                     Color.FromArgb(225, 131, 0),
                                                     Color.FromArgb(229, 115, 0),
                                                     Color.FromArgb(234, 97, 0),
                                                     Color.FromArgb(238, 79, 0),
                                                     Color.FromArgb(242, 61, 0),
                                                     Color.FromArgb(246, 41, 0),
                                                     Color.FromArgb(251, 21, 0),
                                                     Color.FromArgb(255, 0, 0)
                                                 };

        /// <summary>
        /// Hue is in degrees and picks one of six 60° sectors, while saturation and value are
        /// fractions. Example: hue 90, s 1, v 1 gives hi 1 and f 0.5, so v=255, p=0 and q=t=128
        /// (127.5 rounds to even), returning (128,255,0). A negative hue gives a negative hi, which
        /// falls through to the last branch.
        /// </summary>
        public static Color ColorFromHSV(double hue, double saturation, double value)
        {
            int hi = Convert.ToInt32(Math.Floor(hue / 60)) % 6;
            double f = hue / 60 - Math.Floor(hue / 60);

            value = value * 255;
            // Convert.ToInt32 rounds half to even rather than truncating, so 127.5 becomes 128.
            int v = Convert.ToInt32(value);
            int p = Convert.ToInt32(value * (1 - saturation));
            int q = Convert.ToInt32(value * (1 - f * saturation));
            int t = Convert.ToInt32(value * (1 - (1 - f) * saturation));

            if (hi == 0)
                return Color.FromArgb(255, v, t, p);
            else if (hi == 1)
                return Color.FromArgb(255, q, v, p);
            else if (hi == 2)
                return Color.FromArgb(255, p, v, t);
            else if (hi == 3)
                return Color.FromArgb(255, p, q, v);
            else if (hi == 4)
                return Color.FromArgb(255, t, p, v);
            else//hi==5
                return Color.FromArgb(255, v, p, q);
        }

        ///<returns>
        ///The value passed in is mapped onto a color ramp running from blue through green and yellow to red.
        ///White is returned when the range is empty.
        ///</returns>
        public static Color GetColorUsingAlgorithm(float value, float minValue, float maxValue, bool startAtBlack)
        {
            // All three channels start at 255. Each band below overwrites only the channels that
            // change, so the untouched channel keeps 255 (for example, blue stays 255 in the first
            // band).
            int red = 255;
            int green = 255;
            int blue = 255;

            if (value < minValue)
            {
                value = minValue;
            }

            if (value > maxValue)
            {
                value = maxValue;
            }

            // Scale is one 255th of the range. Multiples of 64, 128 and 192 of it split the range
            // into quarters, each with its own ramp formula.
            float scale = (maxValue - minValue)/255.0f;

            //Check where the value lies along the line to determine which rgb values to return
            if (maxValue <= minValue)
            {//No range to spread the colors over
                red = 255;
                green = 255;
                blue = 255;
            }
            else if (value < minValue + 64.0f*scale) //Purple to Blue
            {
                if (startAtBlack)
                {//The color ramp should start at black, but then default to lower-half algorithm
                    // With startAtBlack and range 0–255, value 16 gives blue 64 and green 0. At
                    // value 48, green is 8*16=128 and blue is 192.
                    if (value < minValue + 32.0f*scale)
                    {//This algorithm accounts for moving from black -> blue
                        red = 0;
                        green = 0;
                        blue = (int) (4f*(value - minValue)/scale);
                    }
                    else
                    {//This algorithm accounts for moving from purple -> blue
                        red = 0;
                        green = (int) (8.0f*(value - minValue - 32.0f*scale)/scale);
                        blue = (int)(4f * (value - minValue) / scale);
                    }
                }
                else 
                {//The color ramp should start at purple; use the default algorithm
                    red = 0;
                    green = (int)(4.0f*(value - minValue) / scale);
                }
            }
            else if (value < minValue + 128.0f*scale) //Blue to Green
            {
                red = 0;
                blue = (int) (255.0f + 4.0f*((minValue + 64.0f*scale) - value)/scale);
            }
            else if (value < minValue + 192.0f*scale) //Green to Yellow
            {
                red = (int) (4.0f*(value - minValue - 128.0f*scale)/scale);
                blue = 0;
            }
            else //Yellow to Red
            {
                green = (int) (255.0f + 4.0f*((minValue + 192.0f*scale) - value)/scale);
                blue = 0;
            }

            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// The fraction of the range is multiplied by the table length (51) and rounded up. Example
        /// for range 0–100: value 50 gives 25.5, which rounds up to index 26, or (0,153,0). Value 0
        /// gives index 0, which is transparent. Value 100 gives 51, which is clamped to 50 (red).
        /// Out-of-range values are handled only by this index clamp.
        /// </summary>
        public static Color GetColorUsingLookup(float value, float minValue, float maxValue)
        {
            int index = (int)Math.Ceiling((value - minValue) / (maxValue - minValue) * _COLOR_LOOKUP.Length);
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= _COLOR_LOOKUP.Length)
            {
                index = _COLOR_LOOKUP.Length - 1;
            }

            return _COLOR_LOOKUP[index];
        }

        /// <summary>
        /// Example for range 0–100: value 25 gives 0.25*255 = 63.75, truncated to 63. With
        /// floorIsBlack false the result is 192. An empty range yields 0, which becomes 255 when
        /// inverted.
        /// </summary>
        public static Color GetGrayUsingAlgorithm(float value, float minValue, float maxValue, bool floorIsBlack)
        {
            if (value < minValue)
            {
                value = minValue;
            }
            else if (value > maxValue)
            {
                value = maxValue;
            }

            int grayScaleValue = (maxValue == minValue) ? 0 : (int)(((value - minValue) / (maxValue - minValue)) * 255);

            if (!floorIsBlack) //This value is subtracted so as to flip it (white becomes black & black becomes white)
            {
                grayScaleValue = 255 - grayScaleValue;
            }

            return Color.FromArgb(grayScaleValue, grayScaleValue, grayScaleValue);
        }

        /// <summary>
        /// The alpha is derived from where the value sits in the clamped range, while the RGB
        /// channels are taken unchanged from baseColor. An empty range gives alpha 0, which is
        /// fully transparent. Example: value 50 in 0–100 gives alpha 127.
        /// </summary>
        public static Color GetTransparencyOfColor(Color baseColor, float value, float minValue, float maxValue)
        {
            if (value < minValue)
            {
                value = minValue;
            }
            else if (value > maxValue)
            {
                value = maxValue;
            }

            int alpha = (maxValue == minValue) ? 0 : (int)(((value - minValue) / (maxValue - minValue)) * 255); //Alpha goes from 0(transparent) to 255(opaque)

            return Color.FromArgb(alpha, baseColor);
        }

        // see: http://stackoverflow.com/a/8273385
        private static void _getHsv(Color color, out double hue, out double saturation, out double value)
        {
            int max = Math.Max(color.R, Math.Max(color.G, color.B));
            int min = Math.Min(color.R, Math.Min(color.G, color.B));

            hue = color.GetHue();
            // Black (max 0) would divide by zero, so its saturation is set to 0.
            saturation = (max == 0) ? 0.0 : (1d - (1d * min / max));
            value = max / 255d;
        }
    }
}

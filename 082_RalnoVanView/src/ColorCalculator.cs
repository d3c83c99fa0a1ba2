/*
 * Turns a number into a color for display. The methods share no state except a color table, which
 * the static constructor fills once before first use. Most methods take a value with a min and
 * max, clamp or scale it into that range, and return either a System.Drawing.Color or an int
 * packed as alpha, red, green and blue from the high byte down. The two banded algorithm methods
 * compute the same red, green and blue and differ only in return type, and a separate method
 * converts hue, saturation and value.
 */
using System;
using System.Drawing;

namespace RalnoVan.View
{
    public static class ColorCalculator
    {
        /// <summary>
        /// Holds 51 entries: index 0 is a fully transparent padding entry and indexes 1 to 50 are
        /// opaque colors. GetColorUsingLookup scales by the whole Length, padding included.
        /// </summary>
        private static readonly Color[] prvViridisColors;

        const int kViridisLength = 50;
        static ColorCalculator()
        {
            prvViridisColors = new Color[]
            {
                Color.Transparent, // just some padding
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
                Color.FromArgb(255, 0, 0),
            };
        }

        /// <summary>
        /// Builds an opaque packed ARGB int from a hue in degrees and from saturation and value
        /// given as fractions. It finds the hue's 60-degree sector, then puts v, p and either q or
        /// t into red, green and blue in the order that sector needs.
        /// </summary>
        public static Int32 ColorAsIntFromHSV(double hue, double saturation, double value)
        {
            // Hue 360 gives 6, which the modulo wraps to sector 0; a negative hue gives a sector
            // from -5 to 0, and those below zero fall to the default branch.
            int hi = Convert.ToInt32(Math.Floor(hue / 60d)) % 6;
            double f = hue / 60d - Math.Floor(hue / 60d);

            value = value * 255;
            // Convert.ToUInt32 rounds to the nearest whole number, ties to the even one, so 127.5
            // becomes 128; a product that rounds below zero throws OverflowException.
            UInt32 v = Convert.ToUInt32(value);
            UInt32 p = Convert.ToUInt32(value * (1d - saturation));
            UInt32 q = Convert.ToUInt32(value * (1d - f * saturation));
            UInt32 t = Convert.ToUInt32(value * (1d - (1d - f) * saturation));
            UInt32 a = 255;

            UInt32 r;
            UInt32 g;
            UInt32 b;

            // Example: hue 90, saturation 1 and value 1 give sector 1 and f 0.5, so v is 255, p is
            // 0, and q and t are both 127.5 rounded to 128; sector 1 yields red 128, green 255,
            // blue 0.
            switch (hi)
            {
                case 0:
                    r = v;
                    g = t;
                    b = p;
                    break;
                case 1:
                    r = q;
                    g = v;
                    b = p;
                    break;
                case 2:
                    r = p;
                    g = v;
                    b = t;
                    break;
                case 3:
                    r = p;
                    g = q;
                    b = v;
                    break;
                case 4:
                    r = t;
                    g = p;
                    b = v;
                    break;
                default:
                    r = v;
                    g = p;
                    b = q;
                    break;
            }

            // an int
            Int32 color = ((Int32)(a & 0xFF) << 24)
                              | ((Int32)(r & 0xFF) << 16)
                              | ((Int32)(g & 0xFF) << 8)
                              | ((Int32)(b & 0xFF) << 0);

            // Alpha 255 sets the top bit, so the returned int is negative; the byte order is the
            // one Color.ToArgb produces.
            return color;
        }

        /// <summary>
        /// Channels start at 255, and the range splits into four bands of 64 steps, one step being
        /// a 255th of max minus min. Red is 0 in the first two bands and blue is 0 in the last two.
        /// In the first band green rises, or with startAtBlack blue and then green rise from black;
        /// next blue falls, then red rises, then green falls. Example: min 0, max 255 and value 100
        /// land in the second band, so blue is 255 - 36 * 4 = 111.
        /// </summary>
        public static Int32 GetColorAsIntUsingAlgorithm(float value, float minValue, float maxValue, bool startAtBlack)
        {
            Byte r = 0xFF;
            Byte g = 0xFF;
            Byte b = 0xFF;
            Byte a = 0xFF;

            if (value < minValue)
            {
                value = minValue;
            }
            if (value > maxValue)
            {
                value = maxValue;
            }

            float scale = (maxValue - minValue) / 255;

            // When max is not above min the bands are skipped, so the result stays opaque white
            // and the zero or negative scale is never divided by.
            if (maxValue > minValue)
            {
                if (value < (minValue + (64 * scale)))
                {
                    if (startAtBlack)
                    {
                        // Blue climbs from 0 at min to 128 at the 32-step mark, then keeps rising
                        // while green climbs twice as fast, both nearing 255 at step 64.
                        if (value < (minValue + (32 * scale)))
                        {
                            r = 0;
                            g = 0;
                            b = (byte)((value - (minValue)) * (4 / scale));
                        }
                        else
                        {
                            r = 0;
                            g = (byte)((value - (minValue + (32 * scale))) * (8 / scale));
                            b = (byte)((value - (minValue)) * (4 / scale));
                        }
                    }
                    else
                    {
                        r = 0;
                        g = (byte)((value - (minValue)) * (4 / scale));
                    }
                }
                else if (value < (minValue + (128 * scale)))
                {
                    r = 0;
                    b = (byte)(255 + ((minValue + (64 * scale)) - value) * (4 / scale));
                }
                else if (value < (minValue + (192 * scale)))
                {

                    r = (byte)((value - (minValue + (128 * scale))) * (4 / scale));
                    b = 0;
                }
                else
                {
                    // At max the value is 63 steps into this band, so green ends near 255 - 63 * 4
                    // = 3 rather than 0.
                    g = (byte)(255 + ((minValue + (192 * scale)) - value) * (4 / scale));
                    b = 0;
                }
            }
            Int32 color = ((Int32)(a & 0xFF) << 24)
                              | ((Int32)(r & 0xFF) << 16)
                              | ((Int32)(g & 0xFF) << 8)
                              | ((Int32)(b & 0xFF) << 0);

            return color;
        }

        /// <summary>
        /// Same bands and arithmetic as GetColorAsIntUsingAlgorithm, returned as an opaque Color
        /// instead of a packed int.
        /// </summary>
        public static Color GetColorUsingAlgorithm(float value, float minValue, float maxValue, bool startAtBlack)
        {
            Byte r = 255;
            Byte g = 255;
            Byte b = 255;

            if (value < minValue)
            {
                value = minValue;
            }
            if (value > maxValue)
            {
                value = maxValue;
            }

            float scale = (maxValue - minValue) / 255;

            if (maxValue > minValue)
            {
                if (value < (minValue + (64 * scale)))
                {
                    if (startAtBlack)
                    {
                        if (value < (minValue + (32 * scale)))
                        {
                            r = 0;
                            g = 0;
                            b = (byte)((value - (minValue)) * (4 / scale));
                        }
                        else
                        {
                            r = 0;
                            g = (byte)((value - (minValue + (32 * scale))) * (8 / scale));
                            b = (byte)((value - (minValue)) * (4 / scale));
                        }
                    }
                    else
                    {
                        r = 0;
                        g = (byte)((value - (minValue)) * (4 / scale));
                    }
                }
                else if (value < (minValue + (128 * scale)))
                {
                    r = 0;
                    b = (byte)(255 + ((minValue + (64 * scale)) - value) * (4 / scale));
                }
                else if (value < (minValue + (192 * scale)))
                {

                    r = (byte)((value - (minValue + (128 * scale))) * (4 / scale));
                    b = 0;
                }
                else
                {
                    g = (byte)(255 + ((minValue + (192 * scale)) - value) * (4 / scale));
                    b = 0;
                }
            }
            return Color.FromArgb(r, g, b);
        }

        public static Color GetColorUsingLookup(float value, float minValue, float maxValue)
        {
            // Scales the value's position in the range by the table length and rounds up: min 0,
            // max 100 and value 50 give 0.5 * 51 = 25.5, so index 26.
            int index = (int)Math.Ceiling(((float)((value - minValue) / (maxValue - minValue)) * ColorCalculator.prvViridisColors.Length));

            // Values at or below min reach index 0, the transparent entry, while max gives 51 and
            // is pulled back to the last entry.
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= ColorCalculator.prvViridisColors.Length)
            {
                index = ColorCalculator.prvViridisColors.Length - 1;
            }

            return prvViridisColors[index];
        }

        /// <summary>
        /// Maps the value linearly to a gray level, truncating toward zero: min 0, max 10 and value
        /// 4 give 0.4 * 255 = 102, or 153 when floorIsBlack is false.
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

            // With max equal to min the range is empty, and the value counts as the minimum.
            int intensity = (maxValue == minValue) ? 0 : (int)(((value - minValue) / (maxValue - minValue)) * 255);

            // Inverting makes min white and max black; an empty range therefore yields white here.
            if (!floorIsBlack)
            {
                intensity = 255 - intensity;
            }

            Color result = Color.FromArgb(intensity, intensity, intensity);

            return result;
        }

        /// <summary>
        /// Keeps the base color's red, green and blue and sets its alpha from the value's place in
        /// the range. Min 0, max 100 and value 25 give 63.75, truncated to 63; max gives fully
        /// opaque, and min or an empty range gives fully transparent.
        /// </summary>
        public static Color GetTransparencyOfColor(Color baseColor, float value, float minValue, float maxValue)
        {
            // keep alpha in bounds
            if (value < minValue)
            {
                value = minValue;
            }
            else if (value > maxValue)
            {
                value = maxValue;
            }

            // calc alpha as int
            int alpha = (maxValue == minValue) ? 0 : ((int)(((float)((value - minValue) / (maxValue - minValue))) * 255));

            // we've calculated an alpha byte, so do the color
            Color result = Color.FromArgb(alpha, baseColor);

            return result;
        }
    }
}

/*
 * Turns numbers into colors in two ways: it converts HSV to a packed opaque ARGB int, and it maps
 * a value inside a range to a color by linear interpolation between the stops of a ColorBlend.
 * When no blend is passed, it uses KeyColors, taken from the style palette.
 * GetColorAsIntUsingAlgorithm runs the interpolation and then packs the Color into an ARGB int.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ninject;

namespace RalnoVan.Chrome
{
    public static partial class ColorCalculator
    {
        /// <summary>
        /// Set once, when the class is first used; because it is a public field, reassigning it
        /// changes the default blend for every later call.
        /// </summary>
        public static ColorBlend KeyColors = StyleProvider.Palette.KeyColors();

        /// <summary>
        /// Hue is in degrees and picks one of six 60-degree sectors; for hue 120, saturation 1 and
        /// value 1, hi=2, f=0, v=255, p=0 and t=0, so the result is opaque pure green.
        /// </summary>
        public static int ColorAsIntFromHSV(double hue, double saturation, double value)
        {
            int hi = (int)Math.Floor(hue / 60) % 6;

            double f = hue / 60 - Math.Floor(hue / 60);
            value *= 255;
            // Convert.ToUInt32 rounds to the nearest integer and throws OverflowException when a
            // product is negative, for example when saturation is above 1.
            var v = (int)Convert.ToUInt32(value);
            var p = (int)Convert.ToUInt32(value * (1 - saturation));
            var q = (int)Convert.ToUInt32(value * (1 - f * saturation));
            var t = (int)Convert.ToUInt32(value * (1 - (1 - f) * saturation));

            int red, green, blue;
            switch (hi) {
                case 0:
                    red = v;
                    green = t;
                    blue = p;
                    break;
                case 1:
                    red = q;
                    green = v;
                    blue = p;
                    break;
                case 2:
                    red = p;
                    green = v;
                    blue = t;
                    break;
                case 3:
                    red = p;
                    green = q;
                    blue = v;
                    break;
                case 4:
                    red = t;
                    green = p;
                    blue = v;
                    break;
                default:
                    red = v;
                    green = p;
                    blue = q;
                    break;
            }

            // Alpha is always 0xFF; unchecked is needed because 0xFF000000 exceeds int.MaxValue,
            // so every result is a negative int.
            return unchecked((int)0xFF000000 | ((red & 0xFF) << 16)
                                              | ((green & 0xFF) << 8)
                                              | (blue & 0xFF));
        }

        public static int GetColorAsIntUsingAlgorithm(float value, float minValue, float maxValue, ColorBlend colors = null)
        {
            Color color = GetColorUsingAlgorithm(value, minValue, maxValue, colors);

            byte r = color.R;
            byte g = color.G;
            byte b = color.B;

            // The Color's own alpha goes into the top byte, so any alpha of 0x80 or more gives a
            // negative int.
            return
                unchecked(((color.A & 0xFF) << 24) |
                          ((r & 0xFF) << 16) |
                          ((g & 0xFF) << 8) |
                          (b & 0xFF));
        }

        public static Color GetColorUsingAlgorithm(float value, float minValue, float maxValue, ColorBlend colors = null)
        {
            colors = colors ?? KeyColors;
            // Clamping means values outside the range get the end colors.
            if (value < minValue)
            {
                value = minValue;
            }
            else if (value > maxValue)
            {
                value = maxValue;
            }

            Color returnColor;
            // If minValue equals maxValue, this is 0/0, which gives NaN; every comparison below is
            // then false, and the last color is returned.
            float fraction = (value - minValue) / (maxValue - minValue);
            int i = 0;

            // The loop finds the first segment whose two positions enclose the fraction; with
            // Positions {0, 0.5, 1}, a fraction of 0.75 stops at i=1.
            while (i < colors.Positions.Length - 1 && !(colors.Positions[i] <= fraction && fraction <= colors.Positions[i + 1]))
            {
                i++;
            }

            if (i < colors.Positions.Length - 1)
            {
                // The position within the segment: (0.75-0.5)/(1-0.5)=0.5, which lands halfway
                // between Colors[1] and Colors[2].
                float rem = (fraction - colors.Positions[i]) / (colors.Positions[i + 1] - colors.Positions[i]);
                int red = (int) (colors.Colors[i].R + (colors.Colors[i + 1].R - colors.Colors[i].R) * rem);
                int green = (int) (colors.Colors[i].G + (colors.Colors[i + 1].G - colors.Colors[i].G) * rem);
                int blue = (int) (colors.Colors[i].B + (colors.Colors[i + 1].B - colors.Colors[i].B) * rem);
                // FromArgb with three components gives an opaque color, so the alpha of the stops
                // is dropped here.
                returnColor = Color.FromArgb(red, green, blue);
            }
            else
            {
                // This is reached when no segment contains the fraction; the last stop is returned
                // with its own alpha.
                returnColor = colors.Colors[colors.Colors.Length - 1];
            }

            return returnColor;
        }
    }
}

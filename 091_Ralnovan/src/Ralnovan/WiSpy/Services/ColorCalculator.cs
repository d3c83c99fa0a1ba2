using RalnoVan.Infrastructure.Drawing;
using System;
using Color = System.Drawing.Color;

namespace RalnoVan.WiSpy.Services
{
    public partial class ColorCalculator
    {
        /// <summary>
        /// Shared by all callers; must be assigned before GetColorUsingAlgorithm runs.
        /// </summary>
        public static MGColorBlend KeyColors;
        public static bool LightColorScheme;

        /// <summary>
        /// Returns an Int32 holding the opaque ARGB value of the given HSV color, with alpha in the most
        /// significant eight bits and blue in the least significant eight bits.
        /// </summary>
        /// <param name="hue"></param>
        /// <param name="saturation"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ColorAsIntFromHSV(double hue, double saturation, double value)
        {
            uint R, G, B;

            // Sector 0 to 5 of the colour wheel; a hue of 360 wraps to 0, the red sector.
            int hi = Convert.ToInt32(Math.Floor(hue / 60)) % 6;
            // Position within the sector, e.g. hue 90 gives sector 1 and f 0.5.
            double f = hue / 60 - Math.Floor(hue / 60);

            value = value * 255;
            // Convert.ToUInt32 rounds to nearest and throws OverflowException on negative results,
            // so saturation and value are expected within 0 to 1.
            uint v = Convert.ToUInt32(value);
            uint p = Convert.ToUInt32(value * (1 - saturation));
            uint q = Convert.ToUInt32(value * (1 - f * saturation));
            uint t = Convert.ToUInt32(value * (1 - (1 - f) * saturation));

            if (hi == 0)
            {
                R = v; G = t; B = p;
            }
            else if (hi == 1)
            {
                R = q; G = v; B = p;
            }
            else if (hi == 2)
            {
                R = p; G = v; B = t;
            }
            else if (hi == 3)
            {
                R = p; G = q; B = v;
            }
            else if (hi == 4)
            {
                R = t; G = p; B = v;
            }
            else
            {
                R = v; G = p; B = q;
            }
            return ((0xFF & 0xFF) << 24) | (((int)R & 0xFF) << 16) | (((int)G & 0xFF) << 8) | ((int)B & 0xFF);
        }

        /// <summary>
        /// Returns an Int32 holding the ARGB value of the color calculated by GetColorUsingAlgorithm,
        /// with alpha in the most significant eight bits and blue in the least significant eight bits.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static int GetColorAsIntUsingAlgorithm(float value, float minValue, float maxValue)
        {
            Color newColor = GetColorUsingAlgorithm(value, minValue, maxValue);

            // Put the color into an Int32. Put red above green and blue, blue in the least significant bits.
            return ((0xff & 0xff) << 24) |
                   ((newColor.R & 0xff) << 16) |
                   ((newColor.G & 0xff) << 8) |
                   (newColor.B & 0xff);
        }

        /// <summary>
        /// Returns a color that is the appropriate interpolation of the minimum and maximum colors using 
        /// the weight defined by the (value - minValue) / (maxValue - minValue) and the MGColorBlend KeyColors.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static Color GetColorUsingAlgorithm(float value, float minValue, float maxValue)
        {
            float signalQualityPercentage;
            // Stays transparent black only when Positions holds fewer than two entries.
            Color newColor = Color.FromArgb(0);

            if (value < minValue)
                value = minValue;
            else if (value > maxValue)
                value = maxValue;

            // Fraction of the clamped range, 0 to 1; e.g. value -60 in -100..-20 gives 0.5. When
            // maxValue equals minValue this is NaN, no segment matches and the last key colour is
            // returned.
            signalQualityPercentage = (value - minValue) / (maxValue - minValue);

            // Positions are read as ascending fractions paired index by index with Colors; on a
            // shared boundary the earlier segment wins.
            for (int i = 0; i < KeyColors.Positions.Length - 1; i += 1)
            {
                if (KeyColors.Positions[i] <= signalQualityPercentage && KeyColors.Positions[i + 1] >= signalQualityPercentage)
                {
                    float distance = (signalQualityPercentage - KeyColors.Positions[i]) / (KeyColors.Positions[i + 1] - KeyColors.Positions[i]);
                    // The cast truncates toward zero.
                    int r = (int)((float)KeyColors.Colors[i].R + ((float)(KeyColors.Colors[i + 1].R - KeyColors.Colors[i].R) * distance));
                    int g = (int)((float)KeyColors.Colors[i].G + ((float)(KeyColors.Colors[i + 1].G - KeyColors.Colors[i].G) * distance));
                    int b = (int)((float)KeyColors.Colors[i].B + ((float)(KeyColors.Colors[i + 1].B - KeyColors.Colors[i].B) * distance));
                    newColor = Color.FromArgb(r, g, b);
                    break;
                }
                else if (i >= KeyColors.Positions.Length - 2)
                {
                    // Reached when no segment contains the fraction.
                    newColor = KeyColors.Colors[KeyColors.Colors.Length - 1];
                }
            }
            return newColor;
        }

        public static double GetHsvHue(double input, double min, double max)
        {
            if (input < min)
            {
                input = min;
            }
            else if (input > max)
            {
                input = max;
            }

            double hsv_min = 0;
            double hsv_max = 270;

            // Reversed so min maps to hue 270 and max to 0; the midpoint gives 135.
            return (hsv_max - ((input - min) / (max - min) * (hsv_max - hsv_min)));
        }
    }
}

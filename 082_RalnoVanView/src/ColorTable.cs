/*
 * Precomputes one color per whole number from min to max with
 * ColorCalculator.GetColorUsingAlgorithm, so lookups index an array instead of recomputing the
 * bands.
 */
using System;
using System.Drawing;

namespace RalnoVan.View
{
    public class ColorTable
    {
        Color[] prvColors;
        float prvMax;
        float prvMin;
        public ColorTable(float min, float max, bool startAtBlack)
        {
            prvMin = min;
            prvMax = max;
            // The larger of the two counts leaves room for every whole number the loop visits: min
            // 0.5 and max 3.2 give 3 and 4, so there are 4 slots for i from 0 to 3.
            prvColors = new Color[Math.Max((int)(prvMax - prvMin + 1), (int)prvMax - (int)prvMin + 1)];
            for (int i = (int)prvMin; i <= (int)prvMax; i++)
            {
                prvColors[i - (int)prvMin] = ColorCalculator.GetColorUsingAlgorithm(i, prvMin, prvMax, startAtBlack);
            }
        }

        public Color ColorAtValue(float input)
        {
            if (input < prvMin)
            {
                input = prvMin;
            }
            else if (input > prvMax)
            {
                input = prvMax;
            }
            return prvColors[(int)(input - prvMin)];
        }
    }
}

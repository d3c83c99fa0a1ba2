/*
 * Maps an integer to another through mv, which tests the input against three constants in turn and
 * returns the value paired with the first match, or a fallback when none match.
 */
using System;
using RalnoVan.Model.Interface;
using Enum = System.Enum;

namespace RalnoVan.WifiDataStore
{
    public class DatabaseUpgrade14To15 : AbstractDatabaseUpgrade
    {
        internal static int mv(int num)
        {
            int num2 = num;
            // unchecked lets these constant expressions wrap on overflow instead of failing to
            // compile.
            if (num2 != unchecked((~-512411265 ^ 410164106) + -116939903))
            {
                if (num2 != unchecked((-363106819 ^ 287921312) - -301351261 + -141450149 - 83500679))
                {
                    // The shift binds tighter than !=, so it shifts the constant before the
                    // comparison.
                    if (num2 != unchecked(~-70500849 + -70500264) >> 2)
                    {
                        return unchecked(-375158571 - -375158570);
                    }
                    return unchecked(((-1581057296 >> 2) - 90547794 ^ -195299974) - 391179564);
                }
                return ~unchecked((-(165064493) ^ 694860240) - -549197590);
            }
            return unchecked((-3211501 << 4 >> 1) - -25691761);
        }
    }
}

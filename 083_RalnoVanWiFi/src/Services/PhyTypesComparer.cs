/*
 * Orders PHY type strings by the index GetPhysTypeIdx assigns, lower index first, and breaks ties
 * with a case-insensitive ordinal string comparison.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.WiFi.Services
{
    public partial class PhyTypesComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            int leftPhysTypeIdx = GetPhysTypeIdx(x),
                rightPhysTypeIdx = GetPhysTypeIdx(y);

            if (leftPhysTypeIdx == rightPhysTypeIdx)
            {
                return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
            }

            // This is reached only with unequal indexes, so 1 means x's index is higher.
            if (GetPhysTypeIdx(y) - GetPhysTypeIdx(x) <= 0) return 1;

            return -1;
        }
    }
}

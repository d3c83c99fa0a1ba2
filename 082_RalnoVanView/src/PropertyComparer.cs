/*
 * Orders objects by the value of a named public property, read through reflection on every
 * comparison, with an optional second property that settles ties. This lets a list be sorted by a
 * property chosen at run time.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.View
{
    public class PropertyComparer<T> : IComparer<T>
    {
        private readonly string primaryPropertyName;
        private readonly string breakTiePropertyName;

        public PropertyComparer(string propertyName)
        {
            primaryPropertyName = propertyName;
        }

        public PropertyComparer(string propertyName, string tieBreakPropertyName)
        {
            primaryPropertyName = propertyName;
            breakTiePropertyName = tieBreakPropertyName;
        }

        public int Compare(T x, T y)
        {
            object vx = x.GetType().GetProperty(primaryPropertyName).GetValue(x, null);
            object vy = y.GetType().GetProperty(primaryPropertyName).GetValue(y, null);
            // A null value sorts before any non-null one, and two nulls compare equal; non-null
            // values must implement IComparable.
            if (vx == null)
            {
                if (vy == null)
                {
                    return 0;
                }
                return -1;
            }
            if (vy == null)
            {
                return 1;
            }
            int result = ((IComparable)vx).CompareTo(vy);
            if (result != 0)
                return result;
            if (breakTiePropertyName == null)
                return result;
            object btp_vx = x.GetType().GetProperty(breakTiePropertyName).GetValue(x, null);
            object btp_vy = y.GetType().GetProperty(breakTiePropertyName).GetValue(y, null);
            // If either tie-break value is null, the result stays 0 rather than ordering the nulls
            // first.
            if (btp_vx != null && btp_vy != null)
                result = ((IComparable)btp_vx).CompareTo(btp_vy);
            return result;
        }
    }
}

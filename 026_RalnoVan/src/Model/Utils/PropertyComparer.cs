/*
 * Compares two objects by a property found by name through reflection on each object's runtime
 * type. A second named property can break ties. SortableBindingList uses it to order its rows.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.Model.Utils
{
    public sealed class PropertyComparer<T> : System.Collections.Generic.IComparer<T>
    {
        private readonly string propertyName;
        private readonly string tieBreakPropertyName;

        public PropertyComparer(string propertyName)
        {
            this.propertyName = propertyName;
        }

        public PropertyComparer(string propertyName, string tieBreakPropertyName)
        {
            this.propertyName = propertyName;
            this.tieBreakPropertyName = tieBreakPropertyName;
        }

        /// <summary>
        /// Null values sort first and two nulls are equal; for example, x null and y "a" gives -1.
        /// Non-null values must implement IComparable, or the cast throws. A property name missing
        /// on either type makes GetProperty return null, and the GetValue call then throws. The
        /// tie-break applies only when both tie-break values are non-null; otherwise the result
        /// stays 0.
        /// </summary>
        public int Compare(T x, T y)
        {
            object xValue = x.GetType().GetProperty(propertyName).GetValue(x, null);
            object yValue = y.GetType().GetProperty(propertyName).GetValue(y, null);

            if (xValue == null && yValue != null)
                return -1;

            if (xValue == null)
            {
                return 0;
            }

            if (yValue == null)
            {
                return 1;
            }

            int result = ((IComparable)xValue).CompareTo(yValue);

            // Tie-breaking is optional
            if (result == 0 && tieBreakPropertyName != null)
            {
                object xTieBreakValue = x.GetType().GetProperty(tieBreakPropertyName).GetValue(x, null);
                object yTieBreakValue = y.GetType().GetProperty(tieBreakPropertyName).GetValue(y, null);

                if (xTieBreakValue != null && yTieBreakValue != null)
                    result = ((IComparable)xTieBreakValue).CompareTo(yTieBreakValue);
            }

            return result;
        }
    }
}

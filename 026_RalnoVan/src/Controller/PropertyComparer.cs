/*
 * Orders objects by reading a named public property through reflection on each object's runtime
 * type, with an optional second property to break ties. Null objects and missing properties both
 * give a null value, and null sorts before any non-null value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace RalnoVan.Controller
{
    public class PropertyComparer<T> : IComparer<T>
    {
        readonly string _propertyName;
        /// <summary>
        /// Null when built with the single-argument constructor, which turns tie-breaking off.
        /// </summary>
        readonly string _tieBreakPropertyName;

        public PropertyComparer(string propertyName)
        {
            _propertyName = propertyName;
        }

        public PropertyComparer(string propertyName, string tieBreakPropertyName)
        {
            _propertyName = propertyName;
            _tieBreakPropertyName = tieBreakPropertyName;
        }

        public int Compare(T x, T y)
        {
            object xValue = null;
            if (x != null)
            {
                PropertyInfo info = x.GetType().GetProperty(_propertyName);
                xValue = (info == null) ? null : info.GetValue(x, null);
            }

            object yValue = null;
            if (y != null)
            {
                PropertyInfo info = y.GetType().GetProperty(_propertyName);
                yValue = (info == null) ? null : info.GetValue(y, null);
            }

            // Two nulls compare equal, and a single null sorts first, so x null and y 5 returns
            // -1.
            if (xValue == null && yValue != null)
                return -1;
            if (xValue == null)
                return 0;
            if (yValue == null)
                return 1;

            // Reached only when both objects and both values are non-null. The value must
            // implement IComparable or the cast throws.
            int theComparison = ((IComparable)xValue).CompareTo(yValue);
            if (theComparison == 0
                && _tieBreakPropertyName != null)
            {
                PropertyInfo xTieBreak = x.GetType().GetProperty(_tieBreakPropertyName);
                PropertyInfo yTieBreak = y.GetType().GetProperty(_tieBreakPropertyName);
                object xTieBreakValue = (xTieBreak == null) ? null : xTieBreak.GetValue(x, null);
                object yTieBreakValue = (yTieBreak == null) ? null : yTieBreak.GetValue(y, null);

                // If either tie-break value is null, the primary result of zero stands.
                if (xTieBreakValue != null
                    && yTieBreakValue != null)
                    theComparison = ((IComparable)xTieBreakValue).CompareTo(yTieBreakValue);
            }

            return theComparison;
        }
    }
}

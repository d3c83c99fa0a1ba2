using System;

namespace RalnoVan.Infrastructure.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Ordinal comparison that ignores case; two nulls are equal.
        /// </summary>
        public static bool EqualsIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}

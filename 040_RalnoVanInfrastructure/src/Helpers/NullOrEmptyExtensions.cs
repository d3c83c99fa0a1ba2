using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Infrastructure.Helpers
{
    public static class NullOrEmptyExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }
    }
}

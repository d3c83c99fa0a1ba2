using System;

namespace RalnoVan.Diagnostics.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Creates an instance of type through its parameterless constructor, public or not, as T.
        /// </summary>
        public static T Instance<T>(this Type type)
        {
            return (T)Activator.CreateInstance(type, true);
        }
    }
}

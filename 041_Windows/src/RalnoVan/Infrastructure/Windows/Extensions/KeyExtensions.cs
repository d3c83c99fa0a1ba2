namespace RalnoVan.Infrastructure.Windows.Extensions
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Extension methods for Key enumeration
    /// </summary>
    public static class KeyExtensions
    {
        /// <summary>
        /// Converts a Windows specific <see cref="Key"/> to a cross-platform <see cref="Enums.Key"/>.
        /// </summary>
        /// <param name="key">The key to convert.</param>
        /// <returns>An instance of a <see cref="Enums.Key"/>.</returns>
        public static Enums.Key ToCrossPlatformKey(this Key key)
        {
            // Conversion relies on the enum member name, so only keys whose names match a member
            // of the cross-platform enum map across.
            var input = key.ToString();

            // Matching ignores case, so names differing only in casing still convert.
            if (Enum.TryParse<Enums.Key>(input, true, out Enums.Key crossPlatform))
            {
                return crossPlatform;
            }
            else
            {
                // Any key without a same-named member collapses to None instead of throwing.
                return Enums.Key.None;
            }
        }
    }
}

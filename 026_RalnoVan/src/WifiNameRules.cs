using System;

namespace RalnoVan
{
    /// <summary>
    /// Naming rules for the Wi-Fi names the user types, such as an access point alias (kept by
    /// <see cref="AccessPointAliasProvider"/> and shown in place of the network name).
    /// </summary>
    /// <remarks>
    /// The rule chosen: a name may not start with '!', '#' or ';'. It follows the common SSID
    /// naming convention (many access points refuse an SSID whose first character is one of these,
    /// as their configuration syntax reads them as negation or comment marks), so an alias never
    /// starts with a character that a network name could not. Other characters, the space included,
    /// are allowed: the alias form checks every key against this rule, so a wider set would keep
    /// those characters out of the whole alias. The alias file needs no rule, as its writer quotes
    /// commas and quotes.
    /// </remarks>
    public static class WifiNameRules
    {
        private static readonly char[] IllegalFirstChars = { '!', '#', ';' };

        /// <summary>
        /// True when the text starts with a character a Wi-Fi name may not start with; false for
        /// null or empty text.
        /// </summary>
        public static bool IsIllegalFirstChar(String text)
        {
            return !String.IsNullOrEmpty(text) && Array.IndexOf(IllegalFirstChars, text[0]) >= 0;
        }
    }
}

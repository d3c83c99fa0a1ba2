using System.Globalization;

namespace Ralnovan.Language
{
    /// <summary>
    /// Translated texts by key. The translations are hidden; a lookup hands back an opaque key of its own (the
    /// method's name and the text's key), so that nothing is decoded or guessed.
    /// </summary>
    public static class Lang
    {
        public static string T(string key)
        {
            return string.Format(CultureInfo.InvariantCulture, "T:{0}", key);
        }
    }

    /// <summary>
    /// Keys of the translated texts.
    /// </summary>
    public static class Strings
    {
        public const string String052 = "String052";
        public const string String068 = "String068";
        public const string String160 = "String160";
        public const string String178 = "String178";
        public const string String182 = "String182";
        public const string String269 = "String269";
        public const string String277 = "String277";
        public const string String289 = "String289";
        public const string String338 = "String338";
    }
}

namespace RalnoVan.Helper
{
    /// <summary>
    /// Hidden-string holder (the Wi-Fi table's separators and the session manager's texts): each member
    /// answers an opaque key of its own (its name), not a text.
    /// </summary>
    public static class Strings
    {
        public static string SPACE_STRING => nameof(SPACE_STRING);
        public static string COMMA_SEPARATOR_STRING => nameof(COMMA_SEPARATOR_STRING);

        /// <summary>The main form's settings menu entry.</summary>
        public static string SaveSettingsOnClose => nameof(SaveSettingsOnClose);

        /// <summary>The text under a key: the opaque key itself, named after this lookup.</summary>
        public static string GetString(string key) => nameof(GetString) + "." + key;

        public static class ErrorText
        {
            public static string ItsSessionInfoNull => nameof(ItsSessionInfoNull);
            public static string ItsArgumentExceptionDatastore => nameof(ItsArgumentExceptionDatastore);
        }

        public static class TextDisplay
        {
            public static string ItsDefaultNoDuration => nameof(ItsDefaultNoDuration);
        }

        public static class WarningText
        {
            public static string ItsSessionInFuture => nameof(ItsSessionInFuture);
        }
    }
}

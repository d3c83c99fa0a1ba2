namespace RalnoVan.UnilyticsLogger.Implementation;

/// <summary>
/// Hidden-string holder for the session manager's texts: each member returns an opaque key of its
/// own (its name), not a text.
/// </summary>
public static class Strings
{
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

namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// The older names the bottom notification (049 BottomNotificationViewModel) reads a notice by.
    /// </summary>
    public static class NotificationEventArgsNames
    {
        extension(NotificationEventArgs args)
        {
            public string Message => args.ItsMessage;

            public string TrailingMessage => args.ItsTrailingMessage;

            public string Hyperlink => args.ItsHyperlink;

            public string HyperlinkMessage => args.ItsHyperlinkMessage;
        }
    }
}

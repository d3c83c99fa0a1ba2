namespace RalnoVan.Html
{
    /// <summary>
    /// The part's string resources. Their .resx is not in this code base, so each lookup returns
    /// an opaque key of its own (its name), never a guessed text.
    /// </summary>
    internal static class Resources
    {
        internal static string AgentLocation => nameof(AgentLocation);

        internal static string AgentNamePathFormat => nameof(AgentNamePathFormat);

        internal static string AppDataShowcaseFormat => nameof(AppDataShowcaseFormat);

        internal static string BlankNewsPage => nameof(BlankNewsPage);

        internal static string ErrorMessageCaption => nameof(ErrorMessageCaption);

        internal static string HtmlExtension => nameof(HtmlExtension);

        internal static string LinkNotFoundMessage => nameof(LinkNotFoundMessage);

        internal static string LogFile => nameof(LogFile);

        internal static string MgHtmlPrefix => nameof(MgHtmlPrefix);

        internal static string NewsViewName => nameof(NewsViewName);

        internal static string News_DefaultRss => nameof(News_DefaultRss);

        internal static string News_RssXml => nameof(News_RssXml);

        internal static string ShowcaseName => nameof(ShowcaseName);

        internal static string ShowcaseProtocol => nameof(ShowcaseProtocol);

        internal static string ShowcaseProtocolSlash => nameof(ShowcaseProtocolSlash);

        internal static string ShowcaseProtocolSlashReplacement => nameof(ShowcaseProtocolSlashReplacement);

        internal static string TempExtension => nameof(TempExtension);

        internal static string TemplateAppDataFormat => nameof(TemplateAppDataFormat);

        internal static string UrlAppDataFormat => nameof(UrlAppDataFormat);

        internal static string XmlExtension => nameof(XmlExtension);
    }
}

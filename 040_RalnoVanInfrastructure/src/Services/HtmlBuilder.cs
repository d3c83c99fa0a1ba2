/*
 * Builds one HTML string in a single StringBuilder. The constructor writes the title and the
 * opening body tag. The Append and Block methods then add markup in the order they are called, and
 * Build closes the body and returns the text. Append methods return the same instance so calls can
 * chain. Block methods run a callback between an opening and a closing tag, so builder calls made
 * inside it land within that element. Content and class values are inserted exactly as given.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RalnoVan.Infrastructure.Services;

public class HtmlBuilder
{
    private readonly StringBuilder _sb;

    public HtmlBuilder(string title)
    {
        _sb = new StringBuilder();
        // Writes "<title>…</title><body>" first, so everything appended later falls inside the
        // body.
        BuildTitle(title);
    }

    public HtmlBuilder AppendDiv(string content, string cssClass = "")
    {
        return AppendTag("div", content, cssClass, true);
    }

    public HtmlBuilder AppendTag(string tag, string content, string cssClass = "", bool doBreak = false)
    {
        // An empty cssClass still emits class=''. For example, AppendTag("p","hi","x",true) yields
        // "<p class='x'>hi</p><br/>", and AppendDiv and AppendSpan rely on this trailing break.
        var htmlString = $"<{tag} class='{cssClass}'>{content}</{tag}>{(doBreak ? "<br/>" : string.Empty)}";
        _sb.Append(htmlString);
        return this;
    }

    private HtmlBuilder BuildTitle(string title)
    {
        _sb.AppendFormat("<title>{0}</title>{1}", title, BuildBody());
        return this;
    }

    private string BuildBody()
    {
        return "<body>";
    }

    public string Build()
    {
        // Each call appends another closing body tag, so call it once, after all content.
        _sb.Append("</body>");
        return _sb.ToString();
    }

    public HtmlBuilder AppendUnorderedList(IList<string> list)
    {
        // Append returns the same StringBuilder, so chosen and _sb are one buffer. An empty list
        // yields "<ul></ul>" plus a newline.
        var chosen = _sb.Append("<ul>");
        foreach (var item in list)
        {
            chosen.Append("<li>" + item);
        }
        _sb.Append("</ul>");
        _sb.AppendLine();
        return this;
    }

    public HtmlBuilder AppendH1(string title, string cssClass = "")
    {
        return AppendTag("h1", title, cssClass);
    }

    public HtmlBuilder AppendH2(string title, string cssClass = "")
    {
        return AppendTag("h2", title, cssClass);
    }

    public HtmlBuilder AppendSpan(string content, string cssClass = "")
    {
        return AppendTag("span", content, cssClass, true);
    }

    public void BlockH1(Action contentAction)
    {
        _sb.AppendLine("<h1>");
        // The callback is expected to call this builder's methods, whose output lands between the
        // tags.
        contentAction();
        _sb.AppendLine("</h1>");
    }

    public void BlockDiv(string cssClass, Action contentAction)
    {
        _sb.Append($"<div class='{cssClass}'>");
        contentAction();
        _sb.AppendLine("</div>");
    }

    public void Block(string tag, Action contentAction)
    {
        _sb.Append($"<{tag}>");
        contentAction();
        _sb.Append($"</{tag}>");
    }

    /// <summary>
    /// Returns the tag instead of appending it, so it can be passed as content to another method.
    /// </summary>
    public static string MakeImageTag(string src = "", string cssClass = "")
    {
        return $"<img src='{src}' class='{cssClass}' />";
    }
}

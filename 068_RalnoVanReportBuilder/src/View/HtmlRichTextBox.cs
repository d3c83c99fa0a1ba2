using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    ///     A rich text box that takes and gives its text as the small HTML subset the report blocks
    ///     store: b/strong, i/em, u, sup, sub, br and p; other tags are dropped, entities decoded.
    /// </summary>
    public partial class HtmlRichTextBox : RichTextBox
    {
        static readonly Regex Tokens = new Regex(@"<(/?)(\w+)[^>]*>|[^<]+", RegexOptions.Compiled);

        /// <summary>
        ///     True while AddHTML is filling the box, so selection handlers can ignore its changes.
        /// </summary>
        public bool IsUpdating { get; private set; }

        public bool SelectionSuperscript
        {
            get { return SelectionCharOffset > 0; }
            set { SelectionCharOffset = value ? ScriptOffset : (SelectionCharOffset > 0 ? 0 : SelectionCharOffset); }
        }

        public bool SelectionSubscript
        {
            get { return SelectionCharOffset < 0; }
            set { SelectionCharOffset = value ? -ScriptOffset : (SelectionCharOffset < 0 ? 0 : SelectionCharOffset); }
        }

        int ScriptOffset { get { return (int)(Font.Height / 3f) + 1; } }

        /// <summary>
        ///     Appends the given HTML at the end of the text.
        /// </summary>
        public void AddHTML(string html)
        {
            IsUpdating = true;
            try
            {
                FontStyle style = FontStyle.Regular;
                int offset = 0;
                foreach (Match token in Tokens.Matches(html ?? string.Empty))
                {
                    if (!token.Groups[2].Success)
                    {
                        Append(WebUtility.HtmlDecode(token.Value), style, offset);
                        continue;
                    }

                    bool closing = token.Groups[1].Value == "/";
                    switch (token.Groups[2].Value.ToLowerInvariant())
                    {
                        case "b": case "strong": style = Toggle(style, FontStyle.Bold, !closing); break;
                        case "i": case "em": style = Toggle(style, FontStyle.Italic, !closing); break;
                        case "u": style = Toggle(style, FontStyle.Underline, !closing); break;
                        case "sup": offset = closing ? 0 : ScriptOffset; break;
                        case "sub": offset = closing ? 0 : -ScriptOffset; break;
                        case "br": Append("\n", style, offset); break;
                        case "p": if (closing) Append("\n", style, offset); break;
                    }
                }
            }
            finally
            {
                IsUpdating = false;
            }
        }

        /// <summary>
        ///     The text as HTML: each run of equal formatting in its tags, line breaks as br.
        /// </summary>
        public string GetHtml()
        {
            StringBuilder html = new StringBuilder();
            int start = SelectionStart, length = SelectionLength;
            string text = Text;
            int runStart = 0;
            for (int i = 1; i <= text.Length; i++)
            {
                if (i < text.Length && SameFormat(runStart, i)) continue;
                AppendRun(html, text.Substring(runStart, i - runStart), runStart);
                runStart = i;
            }
            Select(start, length);
            return html.ToString();
        }

        bool SameFormat(int a, int b)
        {
            Select(a, 1);
            FontStyle styleA = SelectionFont == null ? FontStyle.Regular : SelectionFont.Style;
            int offsetA = SelectionCharOffset;
            Select(b, 1);
            FontStyle styleB = SelectionFont == null ? FontStyle.Regular : SelectionFont.Style;
            return styleA == styleB && offsetA == SelectionCharOffset;
        }

        void AppendRun(StringBuilder html, string run, int at)
        {
            Select(at, 1);
            FontStyle style = SelectionFont == null ? FontStyle.Regular : SelectionFont.Style;
            int offset = SelectionCharOffset;
            string open = (style.HasFlag(FontStyle.Bold) ? "<b>" : "") + (style.HasFlag(FontStyle.Italic) ? "<i>" : "")
                + (style.HasFlag(FontStyle.Underline) ? "<u>" : "") + (offset > 0 ? "<sup>" : offset < 0 ? "<sub>" : "");
            string close = (offset > 0 ? "</sup>" : offset < 0 ? "</sub>" : "") + (style.HasFlag(FontStyle.Underline) ? "</u>" : "")
                + (style.HasFlag(FontStyle.Italic) ? "</i>" : "") + (style.HasFlag(FontStyle.Bold) ? "</b>" : "");
            html.Append(open).Append(WebUtility.HtmlEncode(run).Replace("\n", "<br>")).Append(close);
        }

        void Append(string text, FontStyle style, int offset)
        {
            if (text.Length == 0) return;
            int start = TextLength;
            AppendText(text);
            Select(start, text.Length);
            SelectionFont = new Font(Font, style);
            SelectionCharOffset = offset;
            Select(TextLength, 0);
        }

        static FontStyle Toggle(FontStyle style, FontStyle flag, bool on)
        {
            return on ? style | flag : style & ~flag;
        }
    }
}

// Stand-in for SautinSoft.HtmlToRtf (not served by any registry here): a plain renderer that writes the text of an HTML file into a minimal valid RTF file.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SautinSoft
{
    /// <summary>
    /// Converts an HTML file to RTF: its text (tags dropped, block ends as paragraphs, table cells
    /// split by tabs) in one font on the chosen page, with the footer text if one is set. Layout,
    /// images and styles are not rendered. The serial is kept and not checked.
    /// </summary>
    public class HtmlToRtf
    {
        /// <summary>Both spellings that callers use mean RTF.</summary>
        public enum eOutputFormat
        {
            rtf,
            Rtf
        }

        /// <summary>Characters beyond ASCII are written as RTF Unicode escapes either way.</summary>
        public enum eEncoding
        {
            Unicode,
            UTF8
        }

        public enum eBorderStyle
        {
            none
        }

        public class CHeaderFooter
        {
            internal string Content = "";

            public CBorders Borders { get; set; }

            /// <summary>Adds text to the header or footer.</summary>
            public void Text(string text)
            {
                Content += text;
            }
        }

        public class CPageSize
        {
            internal int WidthTwips = 12240, HeightTwips = 15840;

            public void Letter()
            {
                WidthTwips = 12240;
                HeightTwips = 15840;
            }
        }

        public class CPageStyle
        {
            public CPageSize PageSize { get; } = new CPageSize();
        }

        public eOutputFormat OutputFormat { get; set; }

        public eEncoding Encoding { get; set; }

        public bool NormalizeListItems { get; set; }

        public bool PreserveTables { get; set; }

        public string Serial { get; set; }

        public CPageStyle PageStyle { get; } = new CPageStyle();

        public CHeaderFooter Footer { get; set; }

        /// <summary>
        /// Converts <paramref name="htmlFile"/> into <paramref name="rtfFile"/>. Returns 0 when done,
        /// 1 when the HTML file cannot be read, 2 when the RTF file cannot be written.
        /// </summary>
        public int ConvertFile(string htmlFile, string rtfFile)
        {
            string html;
            try
            {
                html = File.ReadAllText(htmlFile);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return 1;
            }

            var rtf = new StringBuilder();
            rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}");
            rtf.Append($@"\paperw{PageStyle.PageSize.WidthTwips}\paperh{PageStyle.PageSize.HeightTwips}\fs20");
            if (Footer != null && Footer.Content.Length > 0)
                rtf.Append(@"{\footer\pard\qc ").Append(Escape(Footer.Content)).Append(@"\par}");
            rtf.Append('\n');
            foreach (var line in TextOf(html).Split('\n'))
                rtf.Append(@"\pard ").Append(Escape(line)).Append("\\par\n");
            rtf.Append('}');

            try
            {
                File.WriteAllText(rtfFile, rtf.ToString(), System.Text.Encoding.ASCII);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return 2;
            }
            return 0;
        }

        private static string TextOf(string html)
        {
            string text = Regex.Replace(html, @"<(script|style|head)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|tr|li|h[1-6]|table|title)\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</t[dh]\s*>", "\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            text = WebUtility.HtmlDecode(text);
            var lines = text.Split('\n').Select(l => Regex.Replace(l, @"[ \r\f\v]+", " ").Trim()).Where(l => l.Length > 0);
            return string.Join("\n", lines);
        }

        private static string Escape(string text)
        {
            var s = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}') s.Append('\\').Append(c);
                else if (c == '\t') s.Append(@"\tab ");
                else if (c > 127) s.Append(@"\u").Append((short)c).Append('?');
                else if (c >= 32) s.Append(c);
            }
            return s.ToString();
        }
    }

    public class CBorder
    {
        public CBorder(HtmlToRtf.eBorderStyle style)
        {
            Style = style;
        }

        public HtmlToRtf.eBorderStyle Style { get; }
    }

    /// <summary>Left, top, right and bottom borders.</summary>
    public class CBorders
    {
        public CBorders(CBorder left, CBorder top, CBorder right, CBorder bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public CBorder Left { get; }

        public CBorder Top { get; }

        public CBorder Right { get; }

        public CBorder Bottom { get; }
    }
}

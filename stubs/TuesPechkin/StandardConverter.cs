// Stand-in for TuesPechkin (not served by any registry here): a plain renderer that writes the text of local HTML pages into a minimal valid PDF.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace TuesPechkin
{
    /// <summary>
    /// Renders each page source's text (tags dropped, block ends as line breaks) in Helvetica
    /// onto pages of the chosen size and margins, and returns the PDF file's bytes. Layout,
    /// images and styles are not rendered. Only local files are read; nothing goes onto the network.
    /// </summary>
    public class StandardConverter
    {
        private const double FontSize = 10, Leading = 12;

        public StandardConverter(PdfToolset toolset)
        {
        }

        public byte[] Convert(HtmlToPdfDocument document)
        {
            var settings = document.GlobalSettings;
            double width = settings.PaperSize == PaperKind.A4 ? 595 : 612;
            double height = settings.PaperSize == PaperKind.A4 ? 842 : 792;
            double margin = settings.Margins.All * 72 / 2.54;
            if (margin * 2 >= Math.Min(width, height))
                throw new ArgumentException("The margins leave no room on the page.");

            int charsPerLine = Math.Max(1, (int)((width - 2 * margin) / (FontSize * 0.5)));
            int linesPerPage = Math.Max(1, (int)((height - 2 * margin) / Leading));
            var lines = document.Objects.SelectMany(o => Wrap(TextOf(ReadPage(o.PageUrl)), charsPerLine)).ToList();
            var pages = new List<List<string>>();
            for (int i = 0; i < lines.Count || pages.Count == 0; i += linesPerPage)
                pages.Add(lines.Skip(i).Take(linesPerPage).ToList());
            return Write(pages, settings.DocumentTitle, width, height, margin);
        }

        private static string ReadPage(string pageUrl)
        {
            if (Uri.TryCreate(pageUrl, UriKind.Absolute, out var uri) && !uri.IsFile)
                throw new NotSupportedException("Only local HTML files are rendered: " + pageUrl);
            return File.ReadAllText(uri != null ? uri.LocalPath : pageUrl);
        }

        internal static string TextOf(string html)
        {
            string text = Regex.Replace(html, @"<(script|style|head)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|tr|li|h[1-6]|table|title)\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</t[dh]\s*>", " ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            text = WebUtility.HtmlDecode(text);
            var lines = text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0);
            return string.Join("\n", lines);
        }

        private static IEnumerable<string> Wrap(string text, int width)
        {
            foreach (var paragraph in text.Split('\n'))
            {
                var line = new StringBuilder();
                foreach (var word in paragraph.Split(' '))
                {
                    for (int start = 0; start < word.Length; start += width)
                    {
                        string piece = word.Substring(start, Math.Min(width, word.Length - start));
                        if (line.Length > 0 && line.Length + 1 + piece.Length > width)
                        {
                            yield return line.ToString();
                            line.Clear();
                        }
                        line.Append(line.Length > 0 ? " " : "").Append(piece);
                    }
                }
                yield return line.ToString();
            }
        }

        private static byte[] Write(List<List<string>> pages, string title, double width, double height, double margin)
        {
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                null, // the page tree, once the page ids are known
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Title (" + Escape(title ?? "") + ") /Producer (TuesPechkin stand-in) >>",
            };
            var kids = new List<string>();
            string box = $"[0 0 {N(width)} {N(height)}]";
            foreach (var page in pages)
            {
                var content = new StringBuilder();
                content.Append($"BT /F1 {N(FontSize)} Tf {N(Leading)} TL {N(margin)} {N(height - margin - FontSize)} Td\n");
                foreach (var line in page)
                    content.Append("(").Append(Escape(line)).Append(") Tj T*\n");
                content.Append("ET");
                objects.Add($"<< /Length {Latin1.GetByteCount(content.ToString())} >>\nstream\n{content}\nendstream");
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox {box} /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count} 0 R >>");
                kids.Add($"{objects.Count} 0 R");
            }
            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids)}] /Count {kids.Count} >>";

            var pdf = new MemoryStream();
            void Put(string s) { var b = Latin1.GetBytes(s); pdf.Write(b, 0, b.Length); }
            Put("%PDF-1.4\n");
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Position);
                Put($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            long xref = pdf.Position;
            Put($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                Put($"{offset:D10} 00000 n \n");
            Put($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R /Info 4 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return pdf.ToArray();
        }

        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private static string Escape(string text)
        {
            var s = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '(' || c == ')') s.Append('\\').Append(c);
                else s.Append(c < 32 || c > 255 ? '?' : c);
            }
            return s.ToString();
        }

        private static string N(double value)
        {
            return value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

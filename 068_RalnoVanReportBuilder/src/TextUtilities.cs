/*
 * Flattens rows of string fields into tab-separated text, with one line per row.
 */
using System.Collections.Generic;
using System.Text;

namespace RalnoVan.ReportBuilder
{
    public static class TextUtilities
    {
        public static string ArrayToTabSeparatedString (IEnumerable<string[]> array)
        {
            var sb = new StringBuilder ();
            using (var arrayEnumerator = array.GetEnumerator ())
            {
                while (arrayEnumerator.MoveNext ())
                {
                    string[] arrayField = arrayEnumerator.Current;
                    for (int j = 0; j < arrayField.Length; j++)
                    {
                        string fld = arrayField[j];
                        // Every field, including the first, is preceded by a tab, so {"a","b"}
                        // becomes "\ta\tb" plus a newline. A null field adds only the tab.
                        sb.Append ("\t" + fld);
                    }
                    sb.AppendLine ();
                }
            }
            // An empty sequence gives an empty string.
            return sb.ToString ();
        }
    }
}

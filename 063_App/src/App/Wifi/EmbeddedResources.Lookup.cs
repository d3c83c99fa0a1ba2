namespace App.Wifi
{
    using System.Globalization;

    internal sealed partial class EmbeddedResources
    {
        /// <summary>
        /// Stands for a hidden string of the embedded table: returns an opaque key of its own
        /// (method name + index), never the text.
        /// </summary>
        internal static string GetString(int index)
        {
            return "GetString" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}

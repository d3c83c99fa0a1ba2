namespace RalnoVan.View {
    using System.Drawing;

    /// <summary>
    ///   Keys the adapter toolstrip and the oldest Wi-Fi manager read: the images blank placeholders, each string an
    ///   opaque key of its own (its name).
    /// </summary>
    internal sealed partial class Resources {

        internal static Image wifiPlay => new Bitmap(1, 1);

        internal static Image wifiStop => new Bitmap(1, 1);

        internal static string Error_ => nameof(Error_);

        internal static string system8021x => nameof(system8021x);

        internal static string ExceptionNetworkManagerSingleton => nameof(ExceptionNetworkManagerSingleton);

        internal static string ExceptionTitle => nameof(ExceptionTitle);

        internal static string ExceptionWlanClient1 => nameof(ExceptionWlanClient1);

        internal static string ExceptionWlanClient2 => nameof(ExceptionWlanClient2);

        internal static string ExceptionDllNotFound => nameof(ExceptionDllNotFound);
    }
}

using System;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// Payload of ColorSchemeChangedEvent; listeners re-read the colours from the StyleProvider.
    /// </summary>
    public class ColorSchemeChangedEventArgs : EventArgs
    {
    }
}

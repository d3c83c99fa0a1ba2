using System;

namespace RalnoVan.Event
{
    /// <summary>
    /// Names the details tab now shown (set by the main form) and the tab shown before it (read by
    /// the interferer identifier controller).
    /// </summary>
    public class DetailsTabChangedEventArgs : EventArgs
    {
        public string DisplayedTab { get; set; }

        public string ItsPreviouslySelectedTabName { get; set; }
    }
}

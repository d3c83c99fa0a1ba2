using System;

namespace RalnoVan.inSSIDer.Common.Preference
{
    /// <summary>
    /// One page of the preferences window: its button (text and icon), its panel, and the commit
    /// of what the user entered there.
    /// </summary>
    public interface IPreferenceController
    {
        /// <summary>
        /// Raised when IsActive changes, so the page's button shows it.
        /// </summary>
        event EventHandler VisibilityToggleEvent;

        string Text { get; }
        Gdk.Pixbuf Icon { get; }
        bool IsActive { get; set; }
        string LastErrorMessage { get; }

        /// <summary>
        /// The page's panel, a toolkit widget.
        /// </summary>
        object PreferenceView { get; }

        /// <summary>
        /// Saves what the panel holds; false (with LastErrorMessage) when it cannot.
        /// </summary>
        bool Commit();
        void GetReadyToHide();
        void GetReadyToShow();
    }
}

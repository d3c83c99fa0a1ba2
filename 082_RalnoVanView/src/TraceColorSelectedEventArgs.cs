namespace RalnoVan.View
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Event data for when a trace color is selected by the user
    /// </summary>
    public partial class TraceColorSelectedEventArgs : EventArgs
    {
        private Color selectedColor;

        /// <summary>
        /// Initializes a new instance of the TraceColorSelectedEventArgs class.
        /// </summary>
        /// <param name="selectedColor">Trace color that was selected</param>
        public TraceColorSelectedEventArgs(Color selectedColor)
        {
            // The color is assigned through the property, so setting it after construction takes
            // the same path.
            this.SelectedColor = selectedColor;
        }

        /// <summary>
        /// Gets or sets the selected trace color
        /// </summary>
        public Color SelectedColor
        {
            get { return this.selectedColor; }
            set { this.selectedColor = value; }
        }
    }
}

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// The window chrome these views were written against: WPF's, with the older chrome's caption button width and
    /// system menu switch, which .NET 4.8's chrome has no setting for (they are kept, and change nothing).
    /// </summary>
    public class WindowChrome : System.Windows.Shell.WindowChrome
    {
        public double CaptionButtonWidth { get; set; }

        public bool ShowSystemMenu { get; set; }
    }
}

namespace RalnoVan.Constants.Windows
{
    /// <summary>
    /// The strings the licence windows' visibility converter compares and answers: the parameter that inverts it,
    /// and the texts it gives back for a shown and for a hidden element.
    /// </summary>
    public static class StringConstants
    {
        public const string Inverted = "Inverted";

        public const string Text = "Text";

        public const string Empty = "";
    }
}

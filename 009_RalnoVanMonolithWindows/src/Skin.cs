namespace RalnoVan.Monolith.Windows
{
    public enum Skin { Light, Dark }
}

// The program's skin choice, as declared beside ProUIComposer (009_RalnoVanMonolithWindows\src\ProUIComposer.cs, the
// copy that is built; 097's is on Duplicates.props). Built here only while that file is still on the library's
// Excluded.props, so that App (025 App.xaml.cs) can build; it drops out by itself once ProUIComposer builds.
namespace RalnoVan.Monolith.Windows
{
    public enum Skin { Light, Dark }
}

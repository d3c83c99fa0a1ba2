using System.Windows.Forms;

namespace RalnoVan.Player
{
    /// <summary>
    /// A visualization slot of the main form (primary or secondary) whose view the form shows
    /// (IVisualizationComponentsStore.PrimaryComponent / SecondaryComponent).
    /// </summary>
    public interface IVisualizationComponent
    {
        Control View { get; }
    }
}

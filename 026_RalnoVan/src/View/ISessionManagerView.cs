using System.Windows.Forms;

namespace RalnoVan.View
{
    /// <summary>
    /// What the session panel sets on the session manager: its padding (the top follows the message bar) and visibility.
    /// </summary>
    public interface ISessionManagerView
    {
        Padding Padding { get; set; }

        bool Visible { get; set; }
    }
}

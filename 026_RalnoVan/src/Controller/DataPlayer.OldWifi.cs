using Ninject;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Model.TimeWindow;

namespace RalnoVan.Controller
{
    /// <summary>
    /// The oldest Wi-Fi manager's names for the player (026 Model.WiFi.NetworkManager reads the
    /// window as DataPlayer.Instance.MyDataWindow): Instance is the player the program's kernel
    /// gives, as the commands take it; MyDataWindow is its window.
    /// </summary>
    public partial class DataPlayer
    {
        public static DataPlayer Instance
        {
            get { return DependencyInjection.Instance.ItsKernel.Get<DataPlayer>(); }
        }

        public DataWindow MyDataWindow
        {
            get { return this.ItsDataWindow; }
        }
    }
}

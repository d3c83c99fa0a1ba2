/*
 * Wraps a selected network data group and passes its alias through; reading or setting ItsAlias
 * throws NullReferenceException while no group is set.
 */
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class SelectedNetworkDataGroupViewModel : NotificationObject
  {
    private INetworkDataGroup _underlyingNetworkDataGroup;
    public INetworkDataGroup ItsUnderlyingNetworkDataGroup { get { return _underlyingNetworkDataGroup; } set { _underlyingNetworkDataGroup = value; } }
    public string ItsAlias
    {
      get { return ItsUnderlyingNetworkDataGroup.ItsAlias; }
      set { ItsUnderlyingNetworkDataGroup.ItsAlias = value; }
    }
  }
}

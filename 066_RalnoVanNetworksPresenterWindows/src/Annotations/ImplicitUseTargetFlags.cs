using System;

namespace RalnoVan.NetworksPresenter.Windows.Annotations
{
  /// <summary>
  /// Specify what is considered used implicitly 
  /// when marked with <see cref="UsedImplicitlyAttribute"/> or <see cref="MeansImplicitUseAttribute"/>.
  /// </summary>
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    /// <summary>
    /// Default equals Itself (1), so members are not covered unless Members is added.
    /// </summary>
    Default = Itself,
    Itself = 1,
    /// <summary>Members of entity marked with attribute are considered used.</summary>
    Members = 2,
    /// <summary> Entity marked with attribute and all its members considered used. </summary>
    WithMembers = Itself | Members,
  }
}

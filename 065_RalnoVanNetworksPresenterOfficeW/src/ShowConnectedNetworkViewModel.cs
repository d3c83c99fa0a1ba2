/*
 * Exported through MEF, it holds the connected network's data group, the selected grouping and a
 * command that a view can bind to.
 */
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using Microsoft.Practices.Prism.Commands;
using System.Windows;

[Export]
internal sealed class ShowConnectedNetworkViewModel
{
    internal const string SelectMyNetworkButtonName = "select-my-network-button";
    private INetworkDataGroup itsConnectedNetworkDataGroup;
    private GroupType itsSelectedGroupType;
    private DelegateCommand itsShowConnectedNetworkCommand;
    public DelegateCommand ItsShowConnectedNetworkCommand { get; private set; }
}

/*
 * Declares the bindable surface of a filter view model that MEF can export. It exposes one command
 * for each of SSID, MAC address, channel, signal, security and PHY type filtering, a replaceable
 * MAC address validator and an SSID list. It holds the event aggregator, feature provider and
 * access point store as read-only dependencies.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using RalnoVan.WiFi.Interfaces;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Regions;

/// <summary>
/// MEF's Export attribute with no contract registers the class under its own type, so a composition
/// container can build it and hand it to an importer.
/// </summary>
[Export]
internal sealed class AccessPointFilterViewModel : RalnoVan.Inssider.Services.BaseFilterSelectorsViewModel
{
    /// <summary>
    /// Readonly, so these three services can only be assigned during construction and stay fixed
    /// for the view model's lifetime.
    /// </summary>
    private readonly RalnoVan.Infrastructure.Events.IEventAggregator _eventAggregator;
    private readonly RalnoVan.Inssider.Interfaces.IAppFeatureProvider _appFeatureProvider;
    private readonly IAccessPointStore _accessPointStore;
    private List<string> _ssidList;
    private ICommand _showMacAddressesCommand;
    private ICommand _showSsidsCommand;
    private ICommand _removeMacAddressCommand;
    private ICommand _removeSsidCommand;
    private ICommand _removeChannelCommand;
    private ICommand _clearAllCommand;
    private RalnoVan.Infrastructure.Interfaces.IValidator _macAddressValidator;
    #region Public Interface
    /// <summary>
    /// Private setters mean only this class can swap a command or list, while views can still read
    /// them through bindings.
    /// </summary>
    public ICommand ItsSsidFilterCommand { get; private set; }
    public ICommand ItsMacAddressFilterCommand { get; private set; }
    public ICommand ItsChannelFilterCommand { get; private set; }
    public ICommand ItsSignalFilterCommand { get; private set; }
    public ICommand ItsSecurityFilterCommand { get; private set; }
    public ICommand ItsPhyTypeFilterCommand { get; private set; }
    /// <summary>
    /// Unlike its neighbours, this has a public setter, so outside code may replace the validator.
    /// </summary>
    public RalnoVan.Infrastructure.Interfaces.IValidator ItsMacAddressValidator { get; set; }
    public List<string> ItsSsidList { get; private set; }
    #endregion
}

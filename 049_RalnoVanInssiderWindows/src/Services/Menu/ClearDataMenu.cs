using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Services;
using RalnoVan.Local.WiSpy.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiSpy.Interfaces;
using Microsoft.Practices.Prism.Commands;
using System;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
  [Export]
  public class ClearDataMenu
  {
    [Import("FiveGhzDensityProcessor", AllowDefault = true)]
    internal Lazy<TonicSweepDataProcessor> FiveGhzDensityProcessor;

    [Import("TwoGhzDensityProcessor", AllowDefault = true)]
    internal Lazy<TonicSweepDataProcessor> TwoGhzDensityProcessor;

    [Import("SixGhzDensityProcessor", AllowDefault = true)]
    internal Lazy<TonicSweepDataProcessor> SixGhzDensityProcessor;

    private readonly IEventAggregator _eventAggregator;
    private MGMenuItem _clearDataMenuItem;

    /// <summary>
    /// The Clear Data item is made disabled; a change of live status (the scan or a capture file becoming the data
    /// source) enables it.
    /// </summary>
    [ImportingConstructor]
    public ClearDataMenu(IEventAggregator eventAggregator)
    {
      _eventAggregator = eventAggregator;

      _eventAggregator.GetEvent<ActiveWiSpyDeviceRemovedEvent>().Subscribe(device => HandleClearDataMenu());
      _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(isLive => _clearDataMenuItem?.SetMenuEnabled(true));
    }

    /// <summary>
    /// Handles the Clear Data menu click item. 
    /// </summary>
    protected void HandleClearDataMenuClick()
    {
      _eventAggregator.GetEvent<ClearAllDataRequestEvent>().Publish(EventArgs.Empty);
      HandleClearDataMenu();
    }
    /// <summary>
    /// This method will clear out the density grids even when scanning, but it doesn't clear the overall data aggregation of WiSpy Serivce
    /// </summary>
    private void HandleClearDataMenu()
    {
      if (TwoGhzDensityProcessor != null) TwoGhzDensityProcessor.Value.ClearData();
      if (FiveGhzDensityProcessor != null) FiveGhzDensityProcessor.Value.ClearData();
      if (SixGhzDensityProcessor != null) SixGhzDensityProcessor.Value.ClearData();
    }

    internal MGMenuItem CreateClearDataMenuItem()
    {
      _clearDataMenuItem = new MGMenuItem { Text = "Clear Data", FormsItemId = 14, IsVisible = true, IsEnabled = false, Command = new DelegateCommand(HandleClearDataMenuClick) };

      return _clearDataMenuItem;
    }
  }
}

/*
 * Adds two checked menu items, one for the 2.4 GHz band and one for the 5 GHz band, and makes each
 * a toggle. Unchecking an item asks the filter service to add a band filter keyed by the band
 * enum's name. Checking it again removes that filter. After each change, the new checked state is
 * published on that band's toggle event. Load must run before either handler or DetachHandlers,
 * because the item fields are assigned there.
 */
using System;
using System.ComponentModel.Composition;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Mac.Services.Menu;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Enums;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

[Export(typeof(BandMenuItemsLoader))]
[Export(typeof(IViewMenuItemsLoader))]
internal class BandMenuItemsLoader : IViewMenuItemsLoader
{
  private NSMenuItem _ghz24MenuItem;
  private NSMenuItem _ghz5MenuItem;
  private readonly IEventAggregator _eventAggregator;
  private readonly NetworkDataGroupFilterService _networkDataGroupFilterService;

  /// <summary>
  /// Reported ordering value for view-menu loaders; GroupTypesMenuLoader reports 1.
  /// </summary>
  public int ItsPreferredOrder => 2;

  [ImportingConstructor]
  public BandMenuItemsLoader(IEventAggregator eventAggregator, NetworkDataGroupFilterService networkDataGroupFilterService)
  {
    _eventAggregator = eventAggregator;
    _networkDataGroupFilterService = networkDataGroupFilterService;
  }

  public void Load(NSMenu parentMenu)
  {
    _ghz24MenuItem = new NSMenuItem("2.4 GHz Band") { State = NSCellStateValue.On };
    _ghz5MenuItem = new NSMenuItem("5 GHz Band") { State = NSCellStateValue.On };
    _ghz24MenuItem.Activated += OnTwoGhzItemActivated;
    _ghz5MenuItem.Activated += OnFiveGhzItemActivated;
    parentMenu.AddItem(_ghz24MenuItem);
    parentMenu.AddItem(_ghz5MenuItem);
  }

  protected virtual void OnTwoGhzItemActivated(object e, EventArgs args)
  {
    // A checked item is being unchecked, which is allowed only while the other band is not Off, so
    // both bands are never off together; for example, with 5 GHz already off, clicking 2.4 GHz
    // returns with no state change and no event.
    if (_ghz24MenuItem.State == NSCellStateValue.On)
    {
      // We need to have at least one band selected.
      if (_ghz5MenuItem.State != NSCellStateValue.Off)
      {
        string error;
        // If the service refuses the filter, the item stays checked and nothing is published; the
        // error text is ignored.
        if (!_networkDataGroupFilterService.TryAddingBandFilter(ChannelBand.TwoGhz.ToString(), out error))
        {
          return;
        }

        _ghz24MenuItem.State = NSCellStateValue.Off;
      }
      else
      {
        return;
      }
    }
    else
    {
      // Rechecking always removes the filter and succeeds, whatever the other band's state.
      _networkDataGroupFilterService.RemoveBandFilter(ChannelBand.TwoGhz.ToString());
      _ghz24MenuItem.State = NSCellStateValue.On;
    }

    // True means the band is checked again; false means its filter was just added.
    var selected = _ghz24MenuItem.State == NSCellStateValue.On;
    _eventAggregator.GetEvent<TwoGhzBandToggleEvent>().Publish(selected);
  }

  protected virtual void OnFiveGhzItemActivated(object e, EventArgs args)
  {
    // Same rules as the 2.4 GHz handler, with the bands swapped.
    if (_ghz5MenuItem.State == NSCellStateValue.On)
    {
      if (_ghz24MenuItem.State != NSCellStateValue.Off)
      {
        string error;
        if (!_networkDataGroupFilterService.TryAddingBandFilter(ChannelBand.FiveGhz.ToString(), out error))
        {
          return;
        }
        _ghz5MenuItem.State = NSCellStateValue.Off;
      }
      else
      {
        return;
      }
    }
    else
    {
      _networkDataGroupFilterService.RemoveBandFilter(ChannelBand.FiveGhz.ToString());
      _ghz5MenuItem.State = NSCellStateValue.On;
    }

    var selected = _ghz5MenuItem.State == NSCellStateValue.On;
    _eventAggregator.GetEvent<FiveGhzBandToggleEvent>().Publish(selected);
  }

  /// <summary>
  /// Requires Load to have run, since both item fields are null until then.
  /// </summary>
  public void DetachHandlers()
  {
    _ghz24MenuItem.Activated -= OnTwoGhzItemActivated;
    _ghz5MenuItem.Activated -= OnFiveGhzItemActivated;
  }
}

/*
 * Builds and drives the Timeframe submenu, whose five choices select a TimeframeOption through the
 * shared ITimeframeSynchronizer. Menu clicks and "Timeframe - N" keyboard shortcut messages both
 * end in UpdateTimeframeFromForm, which only tells the synchronizer. Check marks move only when an
 * integer app setting update for "applicationTimeSpanSeconds" arrives, and that subscription
 * exists only after CreateTimeframeMenuItem has built the child items it updates. As an
 * IAppDataCollector it also reports the selected option's numeric value when the app closes.
 */
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFiAnalytics.Core.Diag;
using IAppDataCollector = RalnoVan.UnilyticsLogger.Interfaces.IAppDataCollector;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
  [Export]
  [Export(typeof(IAppDataCollector))]
  public class TimeframeMenu : IAppDataCollector
  {
    /// <summary>
    /// Key under which CollectAppCloseData stores the selected option's numeric value.
    /// </summary>
    internal const string TimeframeSecondsAtCloseKey = "timeframe_options_seconds_at_close";
    /// <summary>
    /// The five child items are kept so UpdateTimeframeFromSetting can move the check marks; they
    /// stay null until CreateTimeframeMenuItem runs.
    /// </summary>
    private MGMenuItem _ThirtySMenuItem;
    private MGMenuItem _FiveMMenuItem;
    private MGMenuItem _TenMMenuItem;
    private MGMenuItem _OneMMenuItem;
    private MGMenuItem _TwoMMenuItem;
    private MGMenuItem _ItsTimeframeMenuItem;
    protected ITimeframeSynchronizer _timeframeSynchronizer;
    protected readonly IEventAggregator _eventAggregator;

    internal MGMenuItem ItsTimeframeMenuItem => _ItsTimeframeMenuItem;

    [ImportingConstructor]
    public TimeframeMenu(IEventAggregator eventAggregator, ITimeframeSynchronizer timeframeSynchronizer)
    {
      _eventAggregator = eventAggregator;
      // Shortcuts work from construction on, even before the menu is built, because their handler
      // only calls the synchronizer.
      SubscribeToTimeframeTextChange();

      _timeframeSynchronizer = timeframeSynchronizer;
    }

    private void SubscribeToTimeframeTextChange()
    {
      _eventAggregator.GetEvent<ApplicationShortcutKeyRequestEvent>().Subscribe(UpdateTimeframeFromKeyboard);
    }

    /// <summary>
    /// The timeframe item is built once: the View and Settings menus that ask for it again share it, so the
    /// fields, the check marks and the enabled choices stay those of the items shown.
    /// </summary>
    internal MGMenuItem CreateTimeframeMenuItem()
    {
      // Returning the cached item also keeps the setting subscription below from being added a
      // second time.
      if (_ItsTimeframeMenuItem != null)
        return _ItsTimeframeMenuItem;

      // Read once here for the initial check marks; later changes come only through
      // UpdateTimeframeFromSetting.
      var currentOption = _timeframeSynchronizer.GetTimeFrameOption();

      MGMenuItem timeframeMenuItem = new MGMenuItem() { Text = "_Timeframe", IsVisible = true, IsEnabled = false, FormsItemId = 30 };

      // Each child carries its option as CommandParameter, which the DelegateCommand passes to
      // UpdateTimeframeFromForm; the click itself never sets IsChecked.
      _ThirtySMenuItem = new MGMenuItem
      {
        Text = "30 seconds",
        IsEnabled = true,
        IsChecked = currentOption == TimeframeOption.ThirtySeconds,
        CommandParameter = TimeframeOption.ThirtySeconds,
        KeyBoardShortcut = "",
        Command = new DelegateCommand<TimeframeOption?>(UpdateTimeframeFromForm),
        FormsItemId = 26
      };

      _OneMMenuItem = new MGMenuItem
      {
        Text = "1 minute",
        IsEnabled = true,
        IsChecked = currentOption == TimeframeOption.OneMinute,
        CommandParameter = TimeframeOption.OneMinute,
        KeyBoardShortcut = "",
        Command = new DelegateCommand<TimeframeOption?>(UpdateTimeframeFromForm),
        FormsItemId = 25
      };

      _TwoMMenuItem = new MGMenuItem
      {
        Text = "2 minutes",
        IsEnabled = true,
        IsChecked = currentOption == TimeframeOption.TwoMinutes,
        CommandParameter = TimeframeOption.TwoMinutes,
        KeyBoardShortcut = "",
        Command = new DelegateCommand<TimeframeOption?>(UpdateTimeframeFromForm),
        FormsItemId = 24
      };

      _FiveMMenuItem = new MGMenuItem
      {
        Text = "5 minutes",
        IsEnabled = true,
        IsChecked = currentOption == TimeframeOption.FiveMinutes,
        CommandParameter = TimeframeOption.FiveMinutes,
        KeyBoardShortcut = "",
        Command = new DelegateCommand<TimeframeOption?>(UpdateTimeframeFromForm),
        FormsItemId = 23
      };

      _TenMMenuItem = new MGMenuItem
      {
        Text = "10 minutes",
        IsEnabled = true,
        IsChecked = currentOption == TimeframeOption.TenMinutes,
        CommandParameter = TimeframeOption.TenMinutes,
        KeyBoardShortcut = "",
        Command = new DelegateCommand<TimeframeOption?>(UpdateTimeframeFromForm),
        FormsItemId = 22
      };

      // This order (30 s, 1, 2, 5, 10 min) matches the indices 1 to 5 used by
      // ConvertIntegerToTimeframeOption.
      timeframeMenuItem.Children.Add(_ThirtySMenuItem);
      timeframeMenuItem.Children.Add(_OneMMenuItem);
      timeframeMenuItem.Children.Add(_TwoMMenuItem);
      timeframeMenuItem.Children.Add(_FiveMMenuItem);
      timeframeMenuItem.Children.Add(_TenMMenuItem);

      //Subscribe to setting updates
      var appSettingUpdateEvent = _eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>();
      // Prism delivers on the UI thread, holds the handler by weak reference, and filters to the
      // one setting key. This way the event never keeps this object alive.
      appSettingUpdateEvent.Subscribe(UpdateTimeframeFromSetting, ThreadOption.UIThread, false, a => a.Key == "applicationTimeSpanSeconds");

      _ItsTimeframeMenuItem = timeframeMenuItem;

      return timeframeMenuItem;
    }

    /// <summary>
    /// Updates the timeframe option from the numeric value in the setting update. Receives updates from the AppSettings file.
    /// </summary>
    private void UpdateTimeframeFromSetting(AppSetting<int> appSetting)
    {
      // The cast checks nothing. A number matching no member leaves all five items unchecked.
      TimeframeOption option = (TimeframeOption)appSetting.NewValue;
      _ThirtySMenuItem.IsChecked = option == TimeframeOption.ThirtySeconds;
      _OneMMenuItem.IsChecked = option == TimeframeOption.OneMinute;
      _TwoMMenuItem.IsChecked = option == TimeframeOption.TwoMinutes;
      _FiveMMenuItem.IsChecked = option == TimeframeOption.FiveMinutes;
      _TenMMenuItem.IsChecked = option == TimeframeOption.TenMinutes;
    }

    private void UpdateTimeframeFromKeyboard(string displayedText)
    {
      // Ordinal, case-sensitive test. Shortcut messages for other menus are ignored here.
      if (!displayedText.Contains("Timeframe")) return;

      // For "Timeframe - 3" this yields 3, which maps to TwoMinutes.
      var index = RetrieveMenuItemIndex(displayedText);
      if (index == -1) return;

      // Indices outside 1 to 5 give null, which UpdateTimeframeFromForm drops.
      var time = ConvertIntegerToTimeframeOption(index);

      UpdateTimeframeFromForm(time);
    }

    private TimeframeOption? ConvertIntegerToTimeframeOption(int integerMenuItem)
    {
      switch (integerMenuItem)
      {
        case 1: return TimeframeOption.ThirtySeconds;
        case 2: return TimeframeOption.OneMinute;
        case 3: return TimeframeOption.TwoMinutes;
        case 4: return TimeframeOption.FiveMinutes;
        case 5: return TimeframeOption.TenMinutes;
        default: return null;
      }
    }

    private int RetrieveMenuItemIndex(string displayedText)
    {
      // Only the first "-" counts. Everything after it must parse as a whole integer.
      var timeFrameData = displayedText.IndexOf("-", StringComparison.Ordinal);
      if (timeFrameData < 0) return -1;

      var index = -1;
      try
      {
        //example text: "Timeframe - 3"
        index = int.Parse(displayedText.Substring(timeFrameData + 1));
      }
      catch (Exception ex)
      {
        // The parse failure is logged, for example with "Timeframe - x", and -1 is returned so the
        // caller stops.
        MGLogger.LogError("Couldn't Parse Time Frame keyboard shortcut message. Exception: {0}", ex.ToString());
      }
      return index;
    }

    /// <summary>
    /// Updates the timeframe option from the menu clicks and key presses. Will also update the settings file.
    /// </summary>
    private void UpdateTimeframeFromForm(TimeframeOption? timeframeOption)
    {
      // Null from an unknown shortcut index ends here without changing anything.
      if (!timeframeOption.HasValue) return;

      _timeframeSynchronizer.SetSelectedTimeframe(timeframeOption.Value);
    }

    public Dictionary<string, string> CollectAppCloseData()
    {
      // The enum's numeric value is written as text. It is the same kind of number the setting
      // update is cast from.
      TimeframeOption currentSelectedTimeFrame = _timeframeSynchronizer.GetTimeFrameOption();
      string sessionTimeframeSeconds = ((int)currentSelectedTimeFrame).ToString();

      Dictionary<string, string> appCloseParams = new Dictionary<string, string>();
      appCloseParams[TimeframeSecondsAtCloseKey] = sessionTimeframeSeconds;
      return appCloseParams;
    }

    /// <summary>
    /// Only the exact, case-sensitive menu texts map; "30 Seconds" or any other text throws
    /// ArgumentException.
    /// </summary>
    public TimeframeOption GetTimeframeOptionFromDisplayText(string displayText)
    {
      if (displayText == "30 seconds")
      {
        return TimeframeOption.ThirtySeconds;
      }
      else if (displayText == "1 minute")
      {
        return TimeframeOption.OneMinute;
      }
      else if (displayText == "2 minutes")
      {
        return TimeframeOption.TwoMinutes;
      }
      else if (displayText == "5 minutes")
      {
        return TimeframeOption.FiveMinutes;
      }
      else if (displayText == "10 minutes")
      {
        return TimeframeOption.TenMinutes;
      }

      throw new ArgumentException("Invalid timeframe display text.");
    }
  }
}

/*
 * Shows queued notification messages in a bottom bar and handles their dismiss and call-to-action
 * buttons. Toast batches arrive through ToastReceivedEvent, or at startup from a hidden JSON cache
 * file in the current directory. They are queued, and the items typed exactly "toast" are written
 * back to that file. UpdateView takes one item at a time, turns it into NotificationEventArgs and
 * publishes BottomNotificationEvent, which this same view model subscribes to, so the bound
 * properties change through that round trip. Dismissing clears the whole queue and the cache file;
 * the call-to-action either opens ItsHyperlink in a browser or, when it is empty, resets the
 * licensing token and restarts.
 */
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Helpers;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Windows.Services;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

namespace RalnoVan.Inssider.Windows.ViewModels
{
  [Export(typeof(IBottomNotificationViewModel))]
  public class BottomNotificationViewModel : NotificationObject, IBottomNotificationViewModel
  {
    #region Constants

    private const string DEFAULT_HYPERLINK_URL = "www.vendor.example";
    private const string TOAST_FILENAME = "inssiderToasts.json";

    #endregion Constants

    #region Fields

    private string _itsMessage;
    private string _itsTrailingMessage;
    /// <summary>
    /// Starts at the default address, so the call-to-action opens it if no notification has set a
    /// link yet.
    /// </summary>
    private string _itsHyperlink = DEFAULT_HYPERLINK_URL;
    private string _itsHyperlinkMessage;
    private IEventAggregator _eventAggregator;
    private IAppSettingsAccessor _settingsAccessor;
    private ITokenRepository _licensingService;
    /// <summary>
    /// Set when UpdateView shows an item and cleared only by UpdateDisplay, so one item stays on
    /// screen until it is dismissed.
    /// </summary>
    private bool _isShowingInternalToast;
    private Queue<Toast> _toastMessageQueue = new Queue<Toast>();
    private string _toastCacheFilePath;
    /// <summary>
    /// Guards only the cache-file writes in SaveToasts; the queue itself is read and changed
    /// outside this lock.
    /// </summary>
    private readonly object m_ToastMessageQueueLock = new object();
    /// <summary>
    /// Reused by UpdateDisplay when it saves; SaveToasts overwrites its Toasts list on every call.
    /// </summary>
    private WebToastResponse m_WebToastResponseCache;

    #endregion Fields

    #region Properties

    public string ItsMessage
    {
      get { return this._itsMessage; }
      set
      {
        this._itsMessage = value;
        RaisePropertyChanged(() => ItsMessage);
      }
    }

    public string ItsTrailingMessage
    {
      get { return this._itsTrailingMessage; }
      set
      {
        this._itsTrailingMessage = value;
        RaisePropertyChanged(() => ItsTrailingMessage);
      }
    }

    /// <summary>
    /// URL the hyperlink navigates to.
    /// </summary>
    public string ItsHyperlink
    {
      get { return this._itsHyperlink; }
      set
      {
        this._itsHyperlink = value;
        RaisePropertyChanged(() => ItsHyperlink);
      }
    }

    public string ItsHyperlinkMessage
    {
      get { return this._itsHyperlinkMessage; }
      set
      {
        this._itsHyperlinkMessage = value;
        RaisePropertyChanged(() => ItsHyperlinkMessage);
      }
    }

    public DelegateCommand ItsDismissToastCommand { get; private set; }

    public DelegateCommand ItsNavigateCtaCommand { get; private set; }

    #endregion Properties

    #region Constructors

    [ImportingConstructor]
    public BottomNotificationViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor settingsAccessor, ITokenRepository tokenRepository)
    {
      this._eventAggregator = eventAggregator;
      this._settingsAccessor = settingsAccessor;
      this._licensingService = tokenRepository;
      // SetupCommands also subscribes and loads the cache, so both run during construction, after
      // the dependencies are stored.
      SetupCommands();
    }

    #endregion Constructors

    #region Private Methods

    /// <summary>
    /// Sets up the dismiss and call-to-action commands, subscribes to events and loads cached toasts.
    /// </summary>
    private void SetupCommands()
    {
      this.ItsDismissToastCommand = new DelegateCommand(DismissVisibleToast);
      SubscribeToEvents();
      // Cached toasts are loaded and may already be published before ItsNavigateCtaCommand is
      // assigned.
      LoadToasts();
      this.ItsNavigateCtaCommand = new DelegateCommand(NavigateCtaCommandHandler);
    }

    private void SubscribeToEvents()
    {
      // Both handlers share a name; the overload is picked by each event's payload type, and
      // UpdateView's own publications come back through this first subscription.
      this._eventAggregator.GetEvent<BottomNotificationEvent>().Subscribe(NotificationEventProcessor);
      this._eventAggregator.GetEvent<Provisioning.Events.ToastReceivedEvent>().Subscribe(NotificationEventProcessor);
    }

    private void LoadToasts()
    {
      _toastMessageQueue = new Queue<Toast>();
      this.m_WebToastResponseCache = new WebToastResponse { Toasts = new List<Toast>() };
      // Resolved against the process's current directory, so the cache location follows where the
      // app was started.
      _toastCacheFilePath = Path.GetFullPath(TOAST_FILENAME);

      if (!File.Exists(_toastCacheFilePath))
      {
        // No file means nothing is pending, and UpdateView is not called.
        return;
      }

      try
      {
        var loadedToastFileContent = File.ReadAllText(_toastCacheFilePath);
        this.m_WebToastResponseCache = loadedToastFileContent.FromJson<WebToastResponse>();
        NotificationEventProcessor(this.m_WebToastResponseCache.Toasts);
      }
      catch (Exception ex)
      {
        MasterLog.Warn("Problem reading toast cache file: " + ex.Message);
      }
      
      // Runs even if reading or parsing failed; with an empty queue it returns at once.
      UpdateView();
    }

    private void NotificationEventProcessor(NotificationEventArgs e)
    {
      string notificationMessage = e.Message;
      string notificationTrailingMessage = e.TrailingMessage;
      bool hasHyperlinkMessage = !string.IsNullOrEmpty(e.HyperlinkMessage);
      bool hasHyperlink = e.Hyperlink != null;

      ItsMessage = notificationMessage;
      ItsTrailingMessage = notificationTrailingMessage;

      // Link text and URL are kept only as a pair; if either is missing, both are cleared, which
      // empties ItsHyperlink and sends the CTA command to the restart path.
      if (hasHyperlinkMessage && hasHyperlink)
      {
        ItsHyperlink = e.Hyperlink;
        ItsHyperlinkMessage = e.HyperlinkMessage;
      }
      else
      {
        ItsHyperlink = String.Empty;
        ItsHyperlinkMessage = String.Empty;
      }
    }

    private void NotificationEventProcessor(WebToastResponse toastResponse)
    {
      // Enqueues first, so SaveToasts persists the new toasts together with any still waiting, and
      // then one is shown if none is on screen.
      this.NotificationEventProcessor(toastResponse.Toasts);
      this.SaveToasts(toastResponse);
      this.UpdateView();
    }

    private void SaveToasts(WebToastResponse toastResponse)
    {
      // Replaces the caller's list with the queued items whose Type is exactly "toast", mutating
      // the passed object, including the shared cache used by UpdateDisplay.
      toastResponse.Toasts = _toastMessageQueue.Where(x => x.Type == "toast").ToList();

      try
      {
        lock (m_ToastMessageQueueLock)
        {
          var toastFileContent = toastResponse.ToJson();
          // Deleting first means an empty selection leaves no file behind, so the next LoadToasts
          // finds nothing.
          File.Delete(_toastCacheFilePath);

          if (toastResponse.Toasts.Count == 0)
          {
            return;
          }

          File.WriteAllText(_toastCacheFilePath, toastFileContent);
          File.SetAttributes(_toastCacheFilePath, File.GetAttributes(_toastCacheFilePath) | FileAttributes.Hidden);
        }
      }
      catch (Exception ex)
      {
        MasterLog.WarnFormat("Error while saving toasts to cache: {0}", ex.Message);
      }

    }

    // Add new toasts to the message queue.
    private void NotificationEventProcessor(IEnumerable<Toast> newToasts)
    {
      // Adds in the given order; UpdateView takes items first-in, first-out.
      newToasts.ToList().ForEach(_toastMessageQueue.Enqueue);
    }

    // Display new toast message.
    private void UpdateView()
    {
      // Returns while an item is on screen, so later arrivals wait in the queue until a dismiss.
      if (_toastMessageQueue.Count == 0 || this._isShowingInternalToast)
      {
        return;
      }

      this._isShowingInternalToast = true;

      // Toasts all go to the same place, so show one at a time.
      var notification = _toastMessageQueue.Dequeue();

      // Trigger upgrade message display.
      if (notification.Type.Contains("toast"))
      {
        var mainMessage = notification.Message;
        var buttonMessage = "Restart Now.";
        // Uses the same argument order as the parsed case below with an empty URL, so the button
        // reads "Restart Now." and ItsHyperlink ends up empty, making the CTA restart.
        this._eventAggregator.GetEvent<BottomNotificationEvent>().Publish(new NotificationEventArgs(mainMessage, buttonMessage, String.Empty, null));
      }
      // Parse hyperlinks in the message.
      else
      {
        var mainMessage = notification.Message;
        // Expects one [text](url) link and uses only the first of each character; for "Read
        // [notes](notes.html) today." the indices 5, 11, 12 and 23 give "Read ", "notes",
        // "notes.html" and " today.".
        int hyperlinkStartIndex = mainMessage.IndexOf('[');
        int hyperlinkEndIndex = mainMessage.IndexOf(']');
        int hyperlinkUrlEndIndex = mainMessage.IndexOf(')');
        int hyperlinkUrlStartIndex = mainMessage.IndexOf('(');
        var navigate = new NotificationEventArgs(notification.Message);

        // A missing or out-of-order bracket publishes the whole text unparsed; in the parsed case,
        // any text between ']' and '(' is dropped.
        if (hyperlinkStartIndex == -1 || hyperlinkEndIndex == -1 || hyperlinkUrlStartIndex == -1 || hyperlinkUrlEndIndex == -1
          || hyperlinkStartIndex > hyperlinkEndIndex || hyperlinkEndIndex > hyperlinkUrlStartIndex || hyperlinkUrlStartIndex > hyperlinkUrlEndIndex)
        {
          this._eventAggregator.GetEvent<BottomNotificationEvent>().Publish(navigate);
          // The showing flag stays set, so this item remains until it is dismissed.
          return;
        }

        var message = mainMessage.Substring(0, hyperlinkStartIndex);
        var messageWithHyperlink = mainMessage.Substring(hyperlinkStartIndex + 1, hyperlinkEndIndex - hyperlinkStartIndex - 1);
        var messageUrl = mainMessage.Substring(hyperlinkUrlStartIndex + 1, hyperlinkUrlEndIndex - hyperlinkUrlStartIndex - 1);
        var trailingMessage = mainMessage.Substring(hyperlinkUrlEndIndex + 1);

        var notificationEventArgs = new NotificationEventArgs(message,
          messageWithHyperlink, messageUrl, trailingMessage);
        this._eventAggregator.GetEvent<BottomNotificationEvent>().Publish(notificationEventArgs);
      }
    }

    internal void DismissVisibleToast()
    {
      // The setting is persisted before listeners are told of the release.
      _settingsAccessor.WriteDefaultSetting("toastReleased", true);
      this._eventAggregator.GetEvent<ToastReleasedEvent>().Publish(true);
      // UpdateDisplay empties the queue, so the following UpdateView finds nothing; dismissing
      // drops every pending item, not just the visible one.
      UpdateDisplay();
      UpdateView();
    }

    private void UpdateDisplay()
    {
      ItsMessage = null;
      _isShowingInternalToast = false;

      if (_toastMessageQueue.Count > 0)
      {
        _toastMessageQueue.Clear();
      }

      // With the queue now empty, SaveToasts deletes the cache file and writes nothing.
      SaveToasts(this.m_WebToastResponseCache);
    }

    public virtual void ExecuteSwitchLicenseRestart()
    {
      _licensingService.ResetLicensingToken();

      RestartHandler.Restart();
    }

    public virtual void ExecuteCtaNavigation()
    {
      ProcessUtility.OpenInDefaultBrowser(this.ItsHyperlink, "ToastCTA");
    }

    public void NavigateCtaCommandHandler()
    {
      // Empty after a toast-type item or a notification without a complete link pair; otherwise
      // the stored URL, or the default before any notification, is opened.
      if (string.IsNullOrEmpty(ItsHyperlink))
      {
        ExecuteSwitchLicenseRestart();
      }
      else
      {
        ExecuteCtaNavigation();
      }
    }

    #endregion Private Methods
  }
}

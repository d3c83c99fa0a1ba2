/*
 * Sets up the Learn tab. The constructor stores the event aggregator, style provider and
 * authentication service, then init builds a base URL string under the user's roaming
 * application-data folder and derives the index.html default URL from it. It then creates a single
 * HtmlView with those URLs, a localized tab name and its context menu turned off. Last, it fills a
 * table that maps localized topic titles to short topic identifiers, where several titles share
 * one identifier.
 */
using RalnoVan.Chrome;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using RalnoVan.Resources.Properties;
using System;
using System.Collections.Generic;
using RalnoVan.Html.Views;
using RalnoVan.Infrastructure.Windows.Helpers;
using RalnoVan.Localization;

namespace RalnoVan.Html.Controllers
{
   public class LearnTabController
   {
      #region fields

      /// <summary>
      /// Passed unchanged to the HtmlView created in init; the style provider and authentication
      /// service below are handled the same way.
      /// </summary>
      private readonly IEventAggregator ItsEventAggregator;
      private StyleProvider             ItsStyleProvider;
      private IChanalyzerAuthenticationService ItsLicenseService;
      /// <summary>
      /// Maps each localized topic title to a topic identifier; filled once by init_hash_map at the
      /// end of construction.
      /// </summary>
      private Dictionary<string, string> ItsDictionary;
      private string                    ItsBaseUrlBacker;
      private string                    ItsDefaultUrlBacker;
      private HtmlView                  ItsViewBacker;
      #endregion

      #region properties

      /// <summary>
      /// Holds the string built in init, which is also copied onto the view; assigning a new string
      /// here later does not change the copy the view already holds.
      /// </summary>
      public string ItsBaseUrl
      {
         get => ItsBaseUrlBacker;
         set => ItsBaseUrlBacker = value;
      }

      private string ItsDefaultUrl
      {
         get => ItsDefaultUrlBacker;
         set => ItsDefaultUrlBacker = value;
      }

      /// <summary>
      /// Created once in init; the private setter lets callers read the view but not replace it.
      /// </summary>
      public HtmlView ItsView
      {
         get => ItsViewBacker;
         private set => ItsViewBacker = value;
      }

      #endregion

      #region constructors
      /// <summary>
      /// All three dependencies must be stored before init runs, because init passes them to the
      /// HtmlView constructor.
      /// </summary>
      public LearnTabController(IEventAggregator eventAggregator, StyleProvider styleProvider, IChanalyzerAuthenticationService licenseService)
      {
         ItsEventAggregator = eventAggregator;
         ItsStyleProvider = styleProvider;
         ItsLicenseService = licenseService;

         init();
      }

      #endregion

      #region methods

      #region Private

      private void init()
      {
         // Example: with an application-data folder of C:\AppData the result is
         // App=local&Path=C:\AppData\RalnoVan\ChLive; the verbatim string keeps the backslashes
         // literal.
         var localSupportUrl = string.Format(@"App=local&Path={0}\RalnoVan\ChLive"
                                                , Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
         ItsBaseUrl = localSupportUrl;
         // Appends a backslash and index.html to the whole base string, so the example above
         // becomes App=local&Path=C:\AppData\RalnoVan\ChLive\index.html.
         ItsDefaultUrl = string.Format("{0}\\index.html", ItsBaseUrl);

         // The view is built only after both URLs exist, so they can be copied onto it right away.
         ItsView                        = new HtmlView(ItsEventAggregator, ItsStyleProvider, ItsLicenseService);
         ItsView.Name                   = string.Format("{0} Tab", RalnoVan.Resources.Properties.Resources.LearnTabName);
         ItsView.ItsDefaultUrl          = ItsDefaultUrl;
         ItsView.ItsBaseUrl             = ItsBaseUrl;
         ItsView.ItsContextMenuEnabledFlag = false;

         // Runs last; the view setup above does not read this table.
         init_hash_map();
      }

      private void init_hash_map()
      {
         // The collection initializer calls Add for each pair, so if two resource entries localize
         // to the same text the constructor throws ArgumentException. Repeated values such as
         // bluetooth or ap-menu are allowed. Lookups use the default comparer, so they are
         // case-sensitive.
         ItsDictionary = new Dictionary<string, string>
         {
   { LocalizedValueResolver.Localize(ChLive.Additional_Tools), "tools" }
          , { LocalizedValueResolver.Localize(ChLive.AMPDU_RETRY_Rates), "ampdu-retry-rates" }
          , { LocalizedValueResolver.Localize(ChLive.AP_MENU), "ap-menu" }
          , { LocalizedValueResolver.Localize(ChLive.AP_MENU2), "ap-menu" }
          , { LocalizedValueResolver.Localize(ChLive.AP_MENU3), "ap-menu" }
          , { LocalizedValueResolver.Localize(ChLive.Application_Shares), "app-shares" }
          , { LocalizedValueResolver.Localize(ChLive.Audio), "audio" }
          , { LocalizedValueResolver.Localize(ChLive.Audio1LowerCase), "audio" }
          , { LocalizedValueResolver.Localize(ChLive.Bluetooth), "bluetooth" }
          , { LocalizedValueResolver.Localize(ChLive.Bluetooth_Diagnostic), "bluetooth" }
          , { LocalizedValueResolver.Localize(ChLive.Bluetooth_Diagnostics), "bluetooth" }
          , { LocalizedValueResolver.Localize(ChLive.Bluetooth_Device), "bluetooth" }
          , { LocalizedValueResolver.Localize(ChLive.Bluetooth_Devices), "bluetooth" }
          , { LocalizedValueResolver.Localize(ChLive.Bluetooth_Devices_Tab), "bluetooth" }
          , { LocalizedValueResolver.Localize(ChLive.Cell_Isoloation_The_Basics), "ci" }
          , { LocalizedValueResolver.Localize(ChLive.Channel), "channels" }
          ,  { LocalizedValueResolver.Localize(ChLive.Channel_Score), "WCA" }
          , { LocalizedValueResolver.Localize(ChLive.Channel_Summary), "channels" }
          , { LocalizedValueResolver.Localize(ChLive.Channels), "channels" }
          , { LocalizedValueResolver.Localize(ChLive.Client_Details), "client-details" }
          , { LocalizedValueResolver.Localize(ChLive.Client_Traffic), "client-traffic" }
          , { LocalizedValueResolver.Localize(ChLive.Config), "config" }
          , { LocalizedValueResolver.Localize(ChLive.Configuration), "config" }
          , { LocalizedValueResolver.Localize(ChLive.CRITICAL_AIRTIME), "critical-airtime" }
          , { LocalizedValueResolver.Localize(ChLive.CRITICAL_CLIENT_AIRTIME_IN_VIDEO_BROADCAST), "critical-airtime" }
          , { LocalizedValueResolver.Localize(ChLive.CRITICAL_CLIENT_AIRTIME_IN_VOICE_COMMUNICATION), "critical-airtime" }
          , { LocalizedValueResolver.Localize(ChLive.Device_Settings), "networks" }
         };
      }
      #endregion

      #endregion

   }
}

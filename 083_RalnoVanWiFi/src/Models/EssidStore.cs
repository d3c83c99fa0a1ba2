/*
 * Maps ESSID keys to lists of access points, with a lock object and tokens for the new-AP and
 * smoothness-changed subscriptions, and is exported to MEF as EssidStore. Each key holds an ESSID
 * name and a vendor name and supports ordering and equality.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  [Export(typeof(EssidStore))]
  public partial class EssidStore : IDisposable
  {
    private readonly Dictionary<EssidDictionaryKey, List<IAccessPoint>> _EssidAccessPointDictionary = new Dictionary<EssidDictionaryKey, List<IAccessPoint>>();
    private readonly IEventAggregator _eventAggregator;
    private SubscriptionToken _newApToken;
    private SubscriptionToken _smoothnessChangedToken;
    private readonly object _essidLock = new object();
    /// <summary>
    /// Counts keys, not the access points in their lists.
    /// </summary>
    public int ItsCount { get { return _EssidAccessPointDictionary.Count; } }

    public partial class EssidDictionaryKey : IComparable<EssidDictionaryKey>, IEquatable<EssidDictionaryKey>
    {
      private readonly string _essidName;
      /// <summary>
      /// Unlike _essidName, _vendorName is not readonly.
      /// </summary>
      private string _vendorName;

      private string _isSelected { get; set; }
    }
  }
}

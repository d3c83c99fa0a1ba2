/*
 * Maps radio keys to lists of access points, with a lock object and tokens for the new-AP and
 * smoothness-changed subscriptions, and is exported to MEF as RadioStore. Each key pairs a radio
 * value with a channel band and a frequency, and supports ordering and equality.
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
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  [Export(typeof(RadioStore))]
  public partial class RadioStore : IDisposable
  {
    private readonly Dictionary<RadioDictionaryKey, List<IAccessPoint>> _RadioAccessPointDictionary = new Dictionary<RadioDictionaryKey, List<IAccessPoint>>();
    private readonly IEventAggregator _eventAggregator;
    private SubscriptionToken _newApToken;
    private SubscriptionToken _smoothnessChangedToken;
    private readonly object _radioLock = new object();
    /// <summary>
    /// Counts keys, not the access points in their lists.
    /// </summary>
    public int ItsCount { get { return _RadioAccessPointDictionary.Count; } }
    public partial class RadioDictionaryKey : IComparable<RadioDictionaryKey>, IEquatable<RadioDictionaryKey>
    {
      /// <summary>
      /// Only the radio value is readonly; the band and frequency fields are not.
      /// </summary>
      private readonly ulong _radioSqueeze;
      private ChannelBand _channelBand;
      private int _frequency;
    }
  }
}

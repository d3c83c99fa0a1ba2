/*
 * Keeps a dictionary from ulong keys to alias strings, with tokens for the alias-settings-changed
 * and AP-filter subscriptions, and is exported to MEF both as INetworkDataModifier and as itself.
 * The priority order and the enabled flag are get-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
  [Export(typeof(INetworkDataModifier))]
  [Export(typeof(NetworkAliasProvider))]
  public partial class NetworkAliasProvider : INetworkDataModifier, IDisposable
  {
    private readonly IAppSettingsAccessor _appSettingsAccessor;
    private readonly IEventAggregator _eventAggregator;
    private Dictionary<ulong, string> _aliasDictionary;
    private SubscriptionToken _aliasSettingsChangedToken;
    private SubscriptionToken _filterApsToken;
    public int ItsPriorityOrder { get; }
    public bool ItsEnabledFlag { get; }
  }
}

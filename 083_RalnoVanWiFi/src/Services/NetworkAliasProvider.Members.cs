using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Services
{
  public partial class NetworkAliasProvider
  {
    /// <summary>
    /// Starts with no alias; the alias collection a store or the alias file publishes fills it,
    /// and each alias the user edits updates it.
    /// </summary>
    [ImportingConstructor]
    public NetworkAliasProvider(IAppSettingsAccessor appSettingsAccessor, IEventAggregator eventAggregator)
    {
      _appSettingsAccessor = appSettingsAccessor;
      _eventAggregator = eventAggregator;
      _aliasDictionary = new Dictionary<ulong, string>();
      ItsEnabledFlag = true;
      _aliasSettingsChangedToken = _eventAggregator.GetEvent<NewAliasCollectionEvent>().Subscribe(OnNewAliasCollection, true);
      _filterApsToken = _eventAggregator.GetEvent<AliasModifiedEvent>().Subscribe(OnAliasModified, true);
    }

    /// <summary>
    /// Gives each member of the groups the alias kept for its radio's address, if any.
    /// </summary>
    public IList<INetworkDataGroup> Modify(List<INetworkDataGroup> groupListToModify)
    {
      lock (_aliasDictionary)
      {
        foreach (INetworkDataGroup group in groupListToModify)
        {
          foreach (IAccessPoint accessPoint in group.ItsMembers)
          {
            string alias;
            if (_aliasDictionary.TryGetValue(accessPoint.ItsBssid.ItsUlongRadioValue, out alias))
            {
              accessPoint.ItsAlias = alias;
            }
          }
        }
      }
      return groupListToModify;
    }

    public void Dispose()
    {
      _eventAggregator.GetEvent<NewAliasCollectionEvent>().Unsubscribe(_aliasSettingsChangedToken);
      _eventAggregator.GetEvent<AliasModifiedEvent>().Unsubscribe(_filterApsToken);
    }

    private void OnNewAliasCollection(NewAliasCollectionEventArgs args)
    {
      lock (_aliasDictionary)
      {
        _aliasDictionary.Clear();
        foreach (KeyValuePair<ulong, string> alias in args.ItsAliasCollection)
        {
          _aliasDictionary[alias.Key] = alias.Value;
        }
      }
    }

    /// <summary>
    /// A blank alias removes the radio's alias.
    /// </summary>
    private void OnAliasModified(AliasModifiedEventArgs args)
    {
      lock (_aliasDictionary)
      {
        if (string.IsNullOrWhiteSpace(args.ItsAlias))
        {
          _aliasDictionary.Remove(args.ItsRadioMacUlong);
        }
        else
        {
          _aliasDictionary[args.ItsRadioMacUlong] = args.ItsAlias;
        }
      }
    }
  }
}

using RalnoVan.Cloud.Models;
using RalnoVan.Provisioning.Models;
using RalnoVan.Cloud.Properties;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Cloud.Events;
using Newtonsoft.Json;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.Provisioning.Events;
using System.Threading;

namespace RalnoVan.Cloud.Services
{
	[Export(typeof (IAccessPointMetaDataService))]
	public class AccessPointMetaDataCloudService : IAccessPointMetaDataService, IPartImportsSatisfiedNotification
	{
		[Import(AllowDefault = true)]
		private ILegacyApAliasService _legacyAliasService;
		private readonly IEventAggregator _eventAggregator;
		private readonly IWiFiCollectionsService _wifiCollectionsService;
		private readonly IRalnoVanWiFiInfoService _ralnoVanWiFiInfoService;
		private RalnoVan.Provisioning.Models.User _user;
		internal ConcurrentDictionary<UInt64, BssidMetaData> metaDataByBssid;
		private bool _legacyAliasImported = false;
		private Dictionary<UInt64, String> _legacyAliases;
		private ApMetaDataFileCacheService _apMetaDataFileCache;


		/// <summary>
		/// Creates a new instance of <see cref="AccessPointMetaDataCloudService"/>
		/// </summary>
		/// <param name="eventAggregator">Ralnovan's event aggragator</param>
		/// <param name="wiFiCollections">IWiFiCollectionsService to getbssidDetails for aliases</param>
		/// <param name="wiFiInfoService">IRalnoVanWiFiInfoService to save/get Acess point alisas</param>
		/// <param name="user">Current logged in in User</param>
		/// <param name="cacheDirectory">directory for apAlias cache file</param>
		[ImportingConstructor]
		public AccessPointMetaDataCloudService(IEventAggregator eventAggregator, IWiFiCollectionsService wiFiCollections,
			IRalnoVanWiFiInfoService wiFiInfoService, User user, string cacheDirectory)
		{
			Log.Info($"IsLogged In = {user.IsLoggedIn()}");
			_eventAggregator = eventAggregator;
			_wifiCollectionsService = wiFiCollections;
			_ralnoVanWiFiInfoService = wiFiInfoService;
			_user = user;
			metaDataByBssid = new ConcurrentDictionary<UInt64, BssidMetaData>();
			_apMetaDataFileCache = new ApMetaDataFileCacheService(cacheDirectory);
			if (!_user.IsLoggedIn())
			{
				Log.Info("User is not logged in, aliases are not loaded");
				return;
			}

			Log.Info("Getting Alias from Server");
			SubscribeForEvents();
			GetApAliases();
		}

		/// <summary>
		/// Subscribes for Events for saving new Alias when the user changes or refreshes
		/// </summary>
		private void SubscribeForEvents()
		{
			Log.Info("Subscribing for event");
			_eventAggregator.GetEvent<AccessPointMetaDataChangedEvent>().Subscribe(ApUpdatedeventHandler);
			_eventAggregator.GetEvent<BssidAddedEvent>().Subscribe(BssidAddedEventHandler);
			_eventAggregator.GetEvent<RefreshUserEvent>().Subscribe(UserChangededEventHandler);
			Log.Info("Subscribed for events");
		}


		#region Get Alias from Server

		/// <summary>
		/// Loads the cached aliases, merges them with the aliases from the Cloud, posts the ones
		/// the Cloud doesn't know yet, and saves the result to the local cache
		/// </summary>
		/// <returns></returns>
		private async Task GetApAliases()
		{
			Log.Info("Getting ApAliases from Cloud");

			// The map is replaced rather than cleared, so readers holding the previous instance
			// keep the old entries; every later step of this method works on the new one.
			metaDataByBssid = new ConcurrentDictionary<ulong, BssidMetaData>();

			var cacheAliases = _apMetaDataFileCache.GetApAliasCollection() ?? new List<BssidMetaData>();

			// Cache entries go in first so that cloud entries imported next replace them for the
			// same bssid, which makes the cloud copy win on conflicts.
			ImportCloudAliases(cacheAliases);

			if (_user != null && _user.IsLoggedIn())
			{
				List<BssidMetaData> aliases = await DownloadAliasesFromCloudAsync().ConfigureAwait(false) ?? new List<BssidMetaData>();

				// And add the aliases from the server to the metaDataByBssid
				ImportCloudAliases(aliases);

				// Get a list of cached aliases that the cloud doesn't have yet.
				List<BssidMetaData> aliasesToPost = cacheAliases.Where(target => !aliases.Any(alias => alias.Bssid == target.Bssid)).ToList();

				if (aliasesToPost.Count > 0)
				{
					var aliasesCollection = new BssidMetaDataCollection();
					aliasesCollection.AddRange(aliasesToPost);

					List<BssidMetaData> postedAliases = await PostAliasesSetAsync(aliasesCollection).ConfigureAwait(false);
					// The entries returned by the post replace the cached copies. A failed post
					// returns null and leaves the cached copies in place.
					ImportCloudAliases(postedAliases);
				}
			}

			Log.Info($"metaDataByBssid.Count = {metaDataByBssid.Count}");

			// Runs after the merge so the detected bssids get the final names, and before the
			// cache is written so SSIDs filled in by PostUpdatedAliasAsync are saved too.
			await SyncBssidDetailsAsync().ConfigureAwait(false);
			Log.Info("Applied aliases to the known bssids");

			if (_user != null && _user.IsLoggedIn())
			{
				// Posts entries whose IsSynced is false, which includes aliases added earlier
				// without a successful post.
				await PostUnsyncedAliasesAsync().ConfigureAwait(false);
				Log.Info("Posted unsynced aliases to the cloud");
			}

			// cache our aliases
			_apMetaDataFileCache.SetApAliasCollection(metaDataByBssid.Values);
			Log.Info($"Saved {metaDataByBssid.Count} aliases to the cache file");

			_eventAggregator.GetEvent<AccessPointAliasCollectionUpdatedEvent>().Publish(EventArgs.Empty);
			Log.Info("Finished getting ApAliases");
		}

		/// <summary>
		/// Gets the List of Aliases from the Ralnovan Cloud
		/// </summary>
		/// <returns>List<BssidMetaData> with aliases</returns>
		private async Task<List<BssidMetaData>> DownloadAliasesFromCloudAsync()
		{
			Log.Info("Staring web request to get aliases from the cloud.");
			RalnoVanWebResponse response = null;
			List<BssidMetaData> aliases = null;

			try
			{
				// PartnerId goes through Convert.ToUInt32, which throws if the value is negative
				// or too large; only cancellation is caught here.
				response = await _ralnoVanWiFiInfoService.GetAliasesFromCloudAsync(_user.Username, Convert.ToUInt32(_user.PartnerId), CancellationToken.None).ConfigureAwait(false);
			}
			catch (OperationCanceledException)
			{
				Log.Info("Timedout while getting aliases from the cloud.");
				return null;
			}

			bool requestResult = false;
			string aliasesString = null;

			//check if there is any webrequest error
			if (response != null)
			{
				requestResult = _ralnoVanWiFiInfoService.IsHttpSuccessCode(response.StatusCode);
				aliasesString = response.Content;
			}

			//check webrequest or api request or no data
			if (requestResult && aliasesString != null && aliasesString.Length > 11)
			{
				try
				{
					aliases = JsonConvert.DeserializeObject<ApAliasResponse>(aliasesString).Aliases;
					Log.Info("count of aliases from the cloud = " + (aliases?.Count ?? 0));
				}
				catch (Exception ex)
				{
					Log.Error($"Unable to deserialize JSON response :  {Logger.FormatExceptionMessage(ex)}");
					return null;
				}
			}
			else
			{
				Log.Error($"Unable to retrieve data from the Ralnovan cloud. HttpStatusCode = {response?.webStatusCode}");
			}

			Log.Info("Completed web request to get aliases from the cloud.");
			return aliases;
		}

		#endregion

		#region Post(Add) Aliases

		/// <summary>
		/// Posts a set of aliases to the ralnovan cloud.
		/// </summary>
		/// <param name="aliases"></param>
		/// <returns>The aliases returned by the cloud, or null</returns>
		private async Task<List<BssidMetaData>> PostAliasesSetAsync(BssidMetaDataCollection aliases)
		{
			Log.Info("Starting web request to POST a set of aliases");
			RalnoVanWebResponse response = null;
			List<BssidMetaData> postedAliases = null;
			string aliasesJson = JsonConvert.SerializeObject(aliases);

			try
			{
				response = await _ralnoVanWiFiInfoService.PostAliasesAsync(_user.Username, Convert.ToUInt32(_user.PartnerId), aliasesJson, CancellationToken.None).ConfigureAwait(false);
			}
			catch (OperationCanceledException)
			{
				Log.Info("Timedout while posting aliases to the cloud.");
				return null;
			}

			bool requestResult = false;
			string aliasesString = null;

			if (response != null)
			{
				requestResult = _ralnoVanWiFiInfoService.IsHttpSuccessCode(response.StatusCode);
				aliasesString = response.Content;
			}

			// Same threshold as the download: content of 11 characters or fewer counts as no
			// aliases and null is returned.
			if (requestResult && aliasesString != null && aliasesString.Length > 11)
			{
				try
				{
					postedAliases = JsonConvert.DeserializeObject<ApAliasResponse>(aliasesString).Aliases;
					Log.Info("count of aliases posted to the cloud = " + (postedAliases?.Count ?? 0));
				}
				catch (Exception ex)
				{
					Log.Error($"Unable to deserialize JSON response :  {Logger.FormatExceptionMessage(ex)}");
					return null;
				}
			}
			else
			{
				Log.Error($"Posting aliases to the Ralnovan cloud failed. HttpStatusCode = {response?.webStatusCode}");
			}

			Log.Info("Completed web request to POST a set of aliases.");
			return postedAliases;
		}

		/// <summary>
		/// Saves the metadata of an alias that is already known by the ralnovan cloud.
		/// </summary>
		/// <param name="bssidMetaData"></param>
		/// <returns>true if the cloud accepted the change</returns>
		private async Task<bool> SaveAliasAsync(BssidMetaData bssidMetaData)
		{
			Log.Info($"Starting web request to save alias for {bssidMetaData.Bssid}");

			// An update needs the cloud id, which an alias only has after a successful post.
			// Entries without one are skipped and left for the unsynced post.
			if (!bssidMetaData.Id.HasValue)
			{
				Log.Warn($"Alias for {bssidMetaData.Bssid} has no cloud id, not saving");
				return false;
			}

			string aliasJson = JsonConvert.SerializeObject(bssidMetaData);

			// Like the download and post calls, a cancellation thrown here is caught and
			// counts as a failed save.
			RalnoVanWebResponse response = null;
			try
			{
				response = await _ralnoVanWiFiInfoService.UpdateAliasAsync(_user.Username, Convert.ToUInt32(_user.PartnerId), bssidMetaData.Id.Value, aliasJson, CancellationToken.None).ConfigureAwait(false);
			}
			catch (OperationCanceledException)
			{
				Log.Info("Timedout while saving alias to the cloud.");
				return false;
			}

			bool success = false;
			if (response != null)
			{
				success = _ralnoVanWiFiInfoService.IsHttpSuccessCode(response.StatusCode);
			}

			if (success)
				Log.Info($"Saving alias for {bssidMetaData.Bssid} with id {bssidMetaData.Id} was successful");
			else
				Log.Error($"Saving alias for {bssidMetaData.Bssid} with id {bssidMetaData.Id} failed. HttpStatusCode = {response?.webStatusCode}");

			Log.Info("Completed web request to save alias");
			return success;
		}

		/// <summary>
		/// Posts all aliases that are not synced with the cloud yet
		/// </summary>
		private async Task PostUnsyncedAliasesAsync()
		{
			var aliasesCollection = new BssidMetaDataCollection();
			// This list is the collection's own, so adding to it fills the collection that is
			// posted.
			List<BssidMetaData> aliasesToPost = aliasesCollection.Aliases;

			// Iterates a snapshot, so event handlers changing the map meanwhile do not break the
			// loop.
			foreach (var alias in metaDataByBssid.Values.ToList())
			{
				if (!alias.IsSynced)
				{
					aliasesToPost.Add(alias);
				}
			}

			if (aliasesToPost.Count <= 0)
			{
				return;
			}

			List<BssidMetaData> postedAliases = await PostAliasesSetAsync(aliasesCollection).ConfigureAwait(false);
			ImportCloudAliases(postedAliases);
		}

		#endregion

		#region Legacy Alias

		/// <summary>
		/// Sets the Object with _legacyAliases once it is imported
		/// </summary>
		public void OnImportsSatisfied()
		{
			// Runs when MEF has set the optional import; with AllowDefault the service can be
			// null, and then legacy aliases stay off.
			if (_legacyAliasService != null)
			{
				if (this._legacyAliasService.IsAvailable)
				{
					this._legacyAliases = this._legacyAliasService.GetALlBssidsfromLegacyAlias();
					this._legacyAliasImported = true;
				}
			}
		}

		#endregion

		#region Cache

		/// <summary>
		/// Gets a list of BssidMetaData containing the collection of aliases
		/// </summary>
		/// <returns></returns>
		public List<BssidMetaData> GetBssidMetaData()
		{
			return metaDataByBssid.Values.ToList();
		}

		/// <summary>
		/// Imports the cached aliases into the alias collection. Known aliases without an AP alias
		/// take over the cached AP alias and are saved to the cloud.
		/// </summary>
		/// <param name="aliases"></param>
		public async Task ImportCachedAliases(List<BssidMetaData> aliases)
		{
			if (aliases != null && aliases.Count > 0)
			{
				foreach (var alias in aliases)
				{
					// An existing entry only takes the cached AP alias when its own is blank; a
					// non-blank one is never overwritten here. Unknown bssids are added but not
					// posted.
					if (metaDataByBssid.ContainsKey(alias.Bssid))
					{
						BssidMetaData bssidMetaData = metaDataByBssid[alias.Bssid];
						if (string.IsNullOrWhiteSpace(bssidMetaData.ApAlias))
						{
							bssidMetaData.ApAlias = alias.ApAlias;
							await SaveAliasAsync(bssidMetaData).ConfigureAwait(false);
						}
					}
					else
					{
						// Set the alias to the cache
						metaDataByBssid.TryAdd(alias.Bssid, alias);
					}
				}
			}
		}

		/// <summary>
		/// Merges the aliases into the active alias cache, replacing known ones and adding new ones
		/// </summary>
		/// <param name="aliases"></param>
		private void ImportCloudAliases(List<BssidMetaData> aliases)
		{
			Log.Info($"Starting ImportCloudAliases, count = {(aliases == null ? 0 : aliases.Count)}");
			if (aliases != null)
			{
				foreach (var alias in aliases)
				{
					// Replaces the stored object, so references to the old entry held elsewhere no
					// longer reach the map.
					if (metaDataByBssid.ContainsKey(alias.Bssid))
					{
						metaDataByBssid[alias.Bssid] = alias;
					}
					else
					{
						metaDataByBssid.TryAdd(alias.Bssid, alias);
					}
				}
			}
			Log.Info($"Finished ImportCloudAliases, metaDataByBssid.Count = {metaDataByBssid.Count}");
		}

		/// <summary>
		/// Sets the stored aliases on the known bssids
		/// </summary>
		private async Task SyncBssidDetailsAsync()
		{
			Log.Info("Applying aliases to the known bssids");
			ConcurrentDictionary<ulong, IBssidDetails> bssids = _wifiCollectionsService.BssidHashtable;
			List<BssidMetaData> aliases = metaDataByBssid.Values.ToList();
			Log.Info($"Applying {aliases.Count} aliases");

			foreach (var alias in aliases)
			{
				// Only bssids currently detected get names; other entries stay in the map
				// unchanged.
				if (bssids.ContainsKey(alias.Bssid))
				{
					IBssidDetails bssidDetails = bssids[alias.Bssid];
					bssidDetails.ApAlias = alias.ApAlias;
					bssidDetails.SsidAlias = alias.SsidAlias;
					await PostUpdatedAliasAsync(alias, bssidDetails).ConfigureAwait(false);
				}
			}

			Log.Info("Finished applying aliases to the known bssids");
		}

		#endregion

		#region Event handling
		/// <summary>
		/// Handles the event when an AP name is changed. Data is posted to the cloud.
		/// </summary>
		/// <param name="bssidDetails"></param>
		private async void ApUpdatedeventHandler(IBssidDetails bssidDetails)
		{
			ulong bssid = bssidDetails.Bssid.ToUInt64();
			Log.Info($"Received ApUpdatedeventHandler for  {bssid}");

			// An existing entry is updated in the cloud by id; a new bssid is added locally first
			// and then posted as a set of one.
			if (metaDataByBssid.ContainsKey(bssid))
			{
				BssidMetaData bssidMetaData = metaDataByBssid[bssid];
				if (bssidMetaData == null)
				{
					Log.Info("No metadata stored for the updated AP");
					return;
				}

				Log.Info("Updating the stored metadata of the AP");
				bssidMetaData.ApAlias = bssidDetails.ApAlias;
				bssidMetaData.SiteAlias = bssidDetails.Site;
				bssidMetaData.SsidAlias = bssidDetails.SsidAlias;
				bssidMetaData.Vendor = bssidDetails.Vendor;
				bssidMetaData.Ssid = bssidDetails.Ssid;

				await SaveAliasAsync(bssidMetaData).ConfigureAwait(false);
				Log.Info("Saved the metadata of the AP");
			}
			else
			{
				Log.Info("Adding metadata for a new AP");
				BssidMetaData bssidMetaData = new BssidMetaData(bssid)
				{
					ApAlias = bssidDetails.ApAlias,
					SiteAlias = bssidDetails.Site,
					SsidAlias = bssidDetails.SsidAlias,
					Vendor = bssidDetails.Vendor,
					Ssid = bssidDetails.Ssid
				};
				// Added before the post so the name is kept locally even if the post fails; it
				// then stays unsynced for the next PostUnsyncedAliasesAsync.
				metaDataByBssid.TryAdd(bssid, bssidMetaData);

				var aliasesCollection = new BssidMetaDataCollection();
				aliasesCollection.Aliases.Add(bssidMetaData);

				List<BssidMetaData> postedAliases = await PostAliasesSetAsync(aliasesCollection).ConfigureAwait(false);
				Log.Info("Posted the metadata of the new AP");
				ImportCloudAliases(postedAliases);
			}

			Log.Info($"Finished ApUpdatedeventHandler for  {bssid}");
		}

		/// <summary>
		/// Handles a newly found bssid by setting its stored or legacy aliases.
		/// </summary>
		/// <param name="bssidDetails"></param>
		private async void BssidAddedEventHandler(IBssidDetails bssidDetails)
		{
			if (metaDataByBssid.ContainsKey(bssidDetails.Bssid.ToUInt64()))
			{
				BssidMetaData bssidMetaData = metaDataByBssid[bssidDetails.Bssid.ToUInt64()];
				if (bssidMetaData == null)
				{
					return;
				}

				// Blank stored values never overwrite names already on the detected bssid.
				if (!string.IsNullOrWhiteSpace(bssidMetaData.ApAlias))
				{
					bssidDetails.ApAlias = bssidMetaData.ApAlias;
				}

				if (!string.IsNullOrWhiteSpace(bssidMetaData.SsidAlias))
				{
					bssidDetails.SsidAlias = bssidMetaData.SsidAlias;
				}

				if (!string.IsNullOrWhiteSpace(bssidMetaData.SiteAlias))
				{
					bssidDetails.Site = bssidMetaData.SiteAlias;
				}

				bool updated = await PostUpdatedAliasAsync(bssidMetaData, bssidDetails).ConfigureAwait(false);
				if (updated)
				{
					_eventAggregator.GetEvent<AccessPointAliasCollectionUpdatedEvent>().Publish(EventArgs.Empty);
				}
			}
			else if (_legacyAliasImported && !metaDataByBssid.ContainsKey(bssidDetails.Bssid.ToUInt64()))
			{
				// The bssid is masked before lookup, so legacy entries are keyed by the masked
				// value, not the full bssid.
				ulong bssidVal = bssidDetails.Bssid.ToUInt64() & (ulong)RalnoVanMagicNumbers.BSSIDMask;
				if (_legacyAliases.ContainsKey(bssidVal))
				{
					var alias = _legacyAliases[bssidVal];
					bssidDetails.ApAlias = alias;
					// Not awaited: the collection-updated event is published before the new entry
					// has been posted to the cloud.
					ApUpdatedeventHandler(bssidDetails);
					_eventAggregator.GetEvent<AccessPointAliasCollectionUpdatedEvent>().Publish(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Added to handle the situation where the APs are added well after the user logs in.
		/// </summary>
		/// <param name="user"></param>
		private void UserChangededEventHandler(User user)
		{
			// Only the user is swapped; signing in later does not subscribe to events or load
			// aliases, since the constructor did neither while signed out.
			_user = user;
		}


		#endregion

		#region Cloud Interactions

		/// <summary>
		/// Fills in the SSID of the stored metadata from the bssid when it is still missing,
		/// and saves the change to the cloud.
		/// </summary>
		/// <param name="BssidMetaData">Old BssidMetaData</param>
		/// <param name="BssidDetails">New Bssid Data</param>
		/// <returns>true if the metadata was updated</returns>
		private async Task<bool> PostUpdatedAliasAsync(BssidMetaData BssidMetaData, IBssidDetails BssidDetails)
		{
			// Runs at most once per entry: skipped when the SSID was already filled in, when the
			// entry already has an SSID, or when the bssid has none to give.
			if (BssidMetaData.IsSsidUpdated || !string.IsNullOrWhiteSpace(BssidMetaData.Ssid) || string.IsNullOrWhiteSpace(BssidDetails.Ssid))
			{
				return false;
			}

			// Force the SSID into the metadata collection intentially, since it may not be populated yet. 
			BssidMetaData.Ssid = BssidDetails.Ssid;
			await SaveAliasAsync(BssidMetaData).ConfigureAwait(false);
			// Set regardless of whether the save succeeded, so a failed save is not retried
			// through this path.
			BssidMetaData.IsSsidUpdated = true;
			return true;
		}

		#endregion


	}
}

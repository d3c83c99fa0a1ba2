/*
 * Holds the network scan records shown for one configuration as a single shared list that raises
 * IncomingDataEvent whenever records are added through its own AddRange. ReloadFromDatabase reads
 * every stored scan row, keeps the rows inside the matching sweep recording's time window from
 * IncomingSweepCollection, and files them per settings id in SettingsToNetworkDataDict.
 * LoadNetworkDataFromDictionary then replaces the visible list with one id's records.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Model.WiFi;
using RalnoVan.Model.Network;
using System.Text;
using System.Data;
using ManagedWifi;

namespace RalnoVan.Model
{
	public sealed class IncomingNetworkDataCollection : List<NetworkData>, IDisposable
	{
		private static int _instanceCount = 0;
		private static IncomingNetworkDataCollection _instance;

		private IncomingNetworkDataCollection()
		{
		}

		public static IncomingNetworkDataCollection Instance
		{
			get
			{
				// Locking makes concurrent first reads create one instance; later reads return the
				// cached one.
				lock (typeof(IncomingNetworkDataCollection))
				{
					if (_instance != null)
						return _instance;

					if (_instanceCount++ == 0)
						_instance = new IncomingNetworkDataCollection();
					else
						throw new Exception("Only one instance of IncomingNetworkDataCollection can be initialized!");

					return _instance;
				}
			}
		}

		/// <summary>
		/// Maps a settings id to the scan records loaded for it; reloading one id appends, so
		/// records can appear twice.
		/// </summary>
		public Dictionary<int, List<NetworkData>> SettingsToNetworkDataDict = new Dictionary<int, List<NetworkData>>();

		private DatabaseConnection _myDatabaseConnection;
		private WlanInterface _myInterface;
		public DatabaseConnection MyDatabaseConnection { get { return _myDatabaseConnection; } set { _myDatabaseConnection = value; } }
		public WlanInterface MyInterface { get { return _myInterface; } set { _myInterface = value; } }

		public bool IsInitialized { get { return Count > 0; } }

		/// <summary>
		/// The last element's timestamp, the newest when the list is in time order, or
		/// DateTime.MinValue when empty; MyTailTime likewise gives the first element's, or
		/// DateTime.MaxValue.
		/// </summary>
		public DateTime MyHeadTime { get { if (Count <= 0) return DateTime.MinValue; else return this[Count - 1].MyTimestamp; } }
		public DateTime MyTailTime { get { if (Count <= 0) return DateTime.MaxValue; else return this[0].MyTimestamp; } }

		public event EventHandler<EventArgs> IncomingDataEvent;
		public void InvokeIncomingDataEvent()
		{
			if (IncomingDataEvent != null)
				IncomingDataEvent(this, EventArgs.Empty);	
		}

		public void Dispose()
		{
			Clear();
			SettingsToNetworkDataDict.Clear();
		}

		/// <summary>
		/// Hides List.AddRange, so only calls made through this type raise the event; a call
		/// through a List&lt;NetworkData&gt; reference adds silently.
		/// </summary>
		public new void AddRange(IEnumerable<NetworkData> collection)
		{
			base.AddRange(collection);
			InvokeIncomingDataEvent();
		}

		public void ReloadFromDatabase(int settingsId)
		{
			if (MyDatabaseConnection != null)
				MyDatabaseConnection.Dispose();
			MyDatabaseConnection = new DatabaseConnection(FileManager.Instance.LoadedDatabaseFile);
		
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT * FROM SentNetworkData ");
			sb.Append("ORDER BY TimestampSeconds;");
			if (MyDatabaseConnection.RunSqlCommand(sb) > 0)
			{
				DataRowCollection rows = MyDatabaseConnection.MyDataTable.Rows;
				List<NetworkData> netDataColl = new List<NetworkData>(rows.Count);
				NetworkData nd;
				for (int i = 0; i < rows.Count; ++i)
				{
					string bssid = (string)rows[i]["BSSID"];
					string ssid = (string)rows[i]["SSID"];
					string rthat = (string)rows[i]["RadioType"];
					long frequency = (long)rows[i]["Frequency"];
					long centerChannel = (long)rows[i]["CenterChannel"];
					long primaryChannel = (long)rows[i]["PrimaryChannel"];
					string phyType = (string)rows[i]["PhyType"];
					string encType = (string)rows[i]["EncryptionType"];
					long secondsSinceEpoch = (long)rows[i]["TimestampMilliseconds"];
					// The timestamp column is read as whole seconds after 1970-01-01; a value of
					// 90 gives 1970-01-01 00:01:30.
					nd = new NetworkData(new DateTime(1970, 1, 1) + new TimeSpan(0, 0, 0, (int)secondsSinceEpoch), Utilities.StringToByteArray(bssid), ssid, rthat, (uint)frequency, (int)centerChannel, (uint)primaryChannel, phyType, encType);

					try
					{
						List<SweepData> tempColl;
						tempColl = IncomingSweepCollection.Instance.SettingsToSweepsDict[settingsId];
						// Worked case: with a start time of 10:00 and a last sweep at 10:05 for
						// this id, a record at 10:03 is kept and one at 10:07 dropped; id 0 skips
						// the start-time check.
						if (	(settingsId == 0
							|| IncomingSweepCollection.Instance.SettingsToStartTimesDict[settingsId] <= nd.MyTimestamp)
							&&	tempColl[tempColl.Count - 1].MyTimestamp >= nd.MyTimestamp)
							netDataColl.Add(nd);
						
					}
					catch (KeyNotFoundException){
						// When no sweeps or start time are stored for this id, the window cannot
						// be built and the record is kept.
						netDataColl.Add(nd);
					}
				}

				if (!SettingsToNetworkDataDict.ContainsKey(settingsId))
					SettingsToNetworkDataDict.Add(settingsId, new List<NetworkData>());
				SettingsToNetworkDataDict[settingsId].AddRange(netDataColl);
			}
			MyDatabaseConnection.Dispose();
		}

		public void ReloadDataFromDatabaseCollection(string dbFile, IEnumerable<NetworkData> networkData)
		{
			AddRange(networkData);
		}

		public void LoadNetworkDataFromDictionary(int configId)
		{
			// Clear raises no event; only the AddRange below does, so an id with no stored records
			// leaves the list empty without notifying listeners.
			Clear();
			List<NetworkData> netDataInList;
			if (SettingsToNetworkDataDict.TryGetValue(configId, out netDataInList))
				AddRange(netDataInList);
		}

		public void FullClear()
		{
			Clear();
			SettingsToNetworkDataDict.Clear();
		}
	}
}

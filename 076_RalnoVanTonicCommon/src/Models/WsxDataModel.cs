/*
 * Keeps sweep sessions and their data in a SQL store reached through ISqlStore. It remembers the
 * latest session for each band (2.4, 5 and 6 GHz) and, for live sessions, the timestamp of the
 * last sweep logged in each band. New sweeps are logged only while the model is in temporary
 * database mode, and loading a file through UpdateDatabaseWithLoadedFilePath switches the store to
 * that file and stops logging. Time and data queries are passed on to the store, and disposal
 * empties the temporary capture folder. Failures in loading, session creation and cleanup are
 * traced rather than thrown.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Resources;
using RalnoVan.WiFi.Core.Enums;
using System.Collections.Generic;

namespace RalnoVan.Tonic.Common.Models
{

  [Export(typeof(IWsxDataModel))]
  public partial class WsxDataModel : IWsxDataModel, IDisposable
  {

    /// <summary>
    /// Latest 2.4 GHz session created. SetSessionInfo fills the 5 and 6 GHz properties below in the
    /// same way.
    /// </summary>
    public ISessionInfo ItsTwoFourGHzSessionInfo { get; private set; }

    public ISessionInfo ItsFiveGHzSessionInfo { get; private set; }

    public ISessionInfo ItsSixGHzSessionInfo { get; private set; }

    private const int NO_DEVICE_SUPPORTED_SPEED = 3000000;
    private const int MAX_DEVICE_SUPPORT_SPEED = 5870000;
    private readonly DateTime ItsMaxDeviceSupportedTime = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// True from construction until a file is loaded. LogNewSweepData writes only while it is true.
    /// </summary>
    private bool ItsIsTemporarySqliteDatabaseSet;
    private string ItsTemporarySqliteDatabaseLocation;
    /// <summary>
    /// Timestamp of the last sweep logged for each band, returned as the update time for live
    /// sessions. It stays MinValue until a sweep for that band is logged.
    /// </summary>
    private DateTime ItsTwoFourGhzDataHeadTime;
    private DateTime ItsFiveGhzDataHeadTime;
    private DateTime ItsSixGhzDataHeadTime;
    private ISqlStore ItsSqlStore;

    /// <summary>
    /// MEF supplies the ISqlStore here, and every query in the model goes through it.
    /// </summary>
    [ImportingConstructor]
    public WsxDataModel(ISqlStore sqlStore)
    {
      ItsSqlStore = sqlStore;
      ItsTwoFourGhzDataHeadTime = DateTime.MinValue;
      ItsFiveGhzDataHeadTime = DateTime.MinValue;
      // Starts in temporary database mode, so live sweeps are logged until a file is loaded.
      ItsIsTemporarySqliteDatabaseSet = true;
    }

    public void Dispose()
    {
      //Delete temp wsx
      DeleteTemporarySQLiteDatabase();
    }

    private void DeleteTemporarySQLiteDatabase()
    {
      try
      {
        var directoryString = CaptureMagicStrings.CaptureFilePath.TemporaryWsxFolderPath;
        // ReSharper disable once ConvertIfStatementToReturnStatement
        if (directoryString.IsNullOrEmpty()) return;

        // Deletes every file in the temporary folder, not only the database this instance created.
        // Any failure ends the loop, leaves the remaining files in place and is traced.
        var directory = new DirectoryInfo(directoryString);
        var files = directory.GetFiles();
        for (var i = 0; i < files.Length; i++)
          files[i].Delete();
      }
      catch (Exception ex)
      {
        Trace.TraceError($"ERROR! Unable to delete Ganymede temporary sensor database: {ex.Message}");
      }
    }

    /// <summary>
    /// Builds the path once from the temporary folder and a random file name with a .db suffix,
    /// then returns the same cached path on later calls.
    /// </summary>
    private string GetTemporarySQLiteDatabaseLocation()
    {
      // If we dont have one open, create one.
      if (ItsTemporarySqliteDatabaseLocation.IsNullOrEmpty())
        ItsTemporarySqliteDatabaseLocation = Path.Combine(CaptureMagicStrings.CaptureFilePath.TemporaryWsxFolderPath, Path.GetRandomFileName() + ".db");
      return ItsTemporarySqliteDatabaseLocation;
    }

    public void UpdateDatabaseWithLoadedFilePath(string databasePath)
    {
      // Cleared before reinitializing, so logging stops even when the store fails to open the
      // file; that error is only traced.
      ItsIsTemporarySqliteDatabaseSet = false;
      try
      {
        ItsSqlStore.ReInitializeDatabase(databasePath);
      }
      catch (Exception ex)
      {
        Trace.TraceError("ERROR! Unable update the database with loaded filepath: " + ex.Message);
      }
    }

    #region Public Methods

    public void CreateNewSession(ISessionInfo sessionInfo)
    {
      // A null session is ignored. Otherwise the per-band property is set before the store call,
      // so it holds the session even if CreateSession throws.
      if (sessionInfo == null) return;
      SetSessionInfo(sessionInfo);

      try
      {
        ItsSqlStore.CreateSession(sessionInfo);
      }
      catch (Exception ex)
      {
        Trace.TraceError("ERROR! Unable to create new session: " + ex.Message);
      }
    }

    public void LogNewSweepData(ISessionInfo sessionInfo, List<SweepDataElement> sweepData)
    {
      // Once a file has been loaded, nothing more is written to the store.
      if (!ItsIsTemporarySqliteDatabaseSet) return;
      // An empty batch neither logs nor moves the head time. Otherwise the last element's
      // timestamp becomes the head time, so a batch ending at 10:00:02 sets that band's head time
      // to 10:00:02.
      if (sweepData.IsNullOrEmpty()) return;

      // Need to update the tail time, so next time we request data it grabs data after it
      SetSessionLastCheckTime(sessionInfo, sweepData.Last().ItsTimestamp);

      ItsSqlStore.LogDataForSession(sessionInfo, sweepData);
    }

    public DateTime GetSessionLastUpdateDateTime(ISessionInfo sessionInfo)
    {
      // Live sessions pull new data in, so we need to keep hitting the DB last updated time
      if (sessionInfo.ItsLiveFlag)
      {
        // A band other than the three known ones falls through and returns MinValue.
        var lastTail = DateTime.MinValue;
        switch (sessionInfo.ItsChannelBand)
        {
          case (uint)ChannelBand.Band2_4GHZ:
            lastTail = ItsTwoFourGhzDataHeadTime;
            break;

          case (uint)ChannelBand.Band5_0GHZ:
            lastTail = ItsFiveGhzDataHeadTime;
            break;

          case (uint)ChannelBand.Band6_0GHZ:
            lastTail = ItsSixGhzDataHeadTime;
            break;
        }

        return lastTail;
      }

      // Non-live sessions read the end time stored for the session.
      return ItsSqlStore.GetSessionEndTime(sessionInfo);
    }

    public DateTime GetSessionHeadTime(ISessionInfo sessionInfo)
    {
      // Unlike GetSessionLastUpdateDateTime, this always asks the store, even for live sessions.
      return ItsSqlStore.GetSessionEndTime(sessionInfo);
    }

    public DateTime GetSweepStartTime()
    {
      return ItsSqlStore.GetSweepStartTime();
    }

    public DateTime GetSweepEndTime()
    {
      return ItsSqlStore.GetSweepEndTime();
    }

    public IEnumerable<SweepDataElement> GetSweepDataForSession(ISessionInfo sessionInfo, DateTime tailTime, DateTime headTime)
    {
      // Case for if user is trying to get the max time, but the database was loaded with a larger sweep (5+ months), which causes our chosen max send to be too small.
      // We always want the max time to be >= last sweep time, so new data can be seen and watched
      if (tailTime <= ItsMaxDeviceSupportedTime)
        tailTime = ItsMaxDeviceSupportedTime;

      if (headTime <= ItsMaxDeviceSupportedTime)
        headTime = ItsMaxDeviceSupportedTime;

      return ItsSqlStore.GetDataBetweenTimes(sessionInfo, tailTime, headTime);
    }

    public IEnumerable<SweepDataElement> GetAllDataForSession(ISessionInfo session)
    {
      // A null session gives an empty list and no store call.
      return session != null ? ItsSqlStore.GetAllDataForSession(session) : new List<SweepDataElement>();
    }

    public void CloseDatabase()
    {
      ItsSqlStore.CloseDataStoreConnection();
    }

    public bool IsDataStoreActive()
    {
      return ItsSqlStore.IsDatabaseActive();
    }

    public string GetDatabasePath()
    {
      return ItsSqlStore.GetDatabaseFilePath();
    }
    #endregion

    #region Private Methods

    private void SetSessionInfo(ISessionInfo sessionInfo)
    {
      // A session whose band is none of the three leaves every per-band property unchanged.
      switch (sessionInfo.ItsChannelBand)
      {
        case (uint)ChannelBand.Band2_4GHZ:
          ItsTwoFourGHzSessionInfo = sessionInfo;
          break;

        case (uint)ChannelBand.Band5_0GHZ:
          ItsFiveGHzSessionInfo = sessionInfo;
          break;

        case (uint)ChannelBand.Band6_0GHZ:
          ItsSixGHzSessionInfo = sessionInfo;
          break;
      }
    }

    private void SetSessionLastCheckTime(ISessionInfo sessionInfo, DateTime dateTime)
    {
      // Called by LogNewSweepData to move the head time that GetSessionLastUpdateDateTime returns
      // for live sessions.
      switch (sessionInfo.ItsChannelBand)
      {
        case (uint)ChannelBand.Band2_4GHZ:
          ItsTwoFourGhzDataHeadTime = dateTime;
          break;

        case (uint)ChannelBand.Band5_0GHZ:
          ItsFiveGhzDataHeadTime = dateTime;
          break;

        case (uint)ChannelBand.Band6_0GHZ:
          ItsSixGhzDataHeadTime = dateTime;
          break;
      }
    }

    public ChannelBand GetSweepDataChannelBand()
    {
      // Sessions still on ChannelBand.Default are ignored. If none remain, the result is Default;
      // otherwise it is Band_Any, whichever bands are present.
      var trulyPresentSessions = GetAllSessions()
        .Where(session => session.ItsChannelBand != (uint)ChannelBand.Default);

      return trulyPresentSessions.IsNullOrEmpty() ? ChannelBand.Default : ChannelBand.Band_Any;
    }
    #endregion
  }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Resources;
using RalnoVan.WiSpy.Enums;

namespace RalnoVan.Tonic.Common.Models
{
  public partial class WsxDataModel
  {
    /// <summary>
    /// The sessions of the open recording, read back from the store. A session's band is the number
    /// stored as its tag (none: 0); its model is the stored device type.
    /// </summary>
    public IEnumerable<ISessionInfo> GetAllSessions()
    {
      var sessions = new List<ISessionInfo>();
      foreach (var row in ItsSqlStore.GetAllSessionsInfoDict())
      {
        uint band;
        uint.TryParse(Convert.ToString(row["session_tag"], CultureInfo.InvariantCulture), NumberStyles.None, CultureInfo.InvariantCulture, out band);
        HardwareVersion hardwareVersion;
        System.Enum.TryParse(Convert.ToString(row["device_type"], CultureInfo.InvariantCulture), out hardwareVersion);

        sessions.Add(new TonicSweepDeviceSessionInfo((int)row["id"], band)
        {
          ItsHardwareVersion = hardwareVersion,
          ItsStartTime = (DateTime)row["session_start_time"],
          ItsAmplitudeOffsetDbm = (float)row["amplitude_offset_dbm"],
          ItsAmplitudeResolutionDbm = (float)row["amplitude_resolution_dbm"],
          ItsStartingFrequencyKhz = (int)row["start_frequency_khz"],
          ItsStepSizeHz = (int)row["rbw_khz"] * 1000f
        });
      }

      return sessions;
    }

    /// <summary>
    /// Forgets the sessions and read positions of the open recording and starts live logging over
    /// in a new temporary database (the constructor opens none).
    /// </summary>
    public void Clear()
    {
      ItsTwoFourGHzSessionInfo = null;
      ItsFiveGHzSessionInfo = null;
      ItsSixGHzSessionInfo = null;
      ItsTwoFourGhzDataHeadTime = DateTime.MinValue;
      ItsFiveGhzDataHeadTime = DateTime.MinValue;
      ItsSixGhzDataHeadTime = DateTime.MinValue;

      Directory.CreateDirectory(CaptureMagicStrings.CaptureFilePath.TemporaryWsxFolderPath);
      ItsTemporarySqliteDatabaseLocation = null;
      ItsIsTemporarySqliteDatabaseSet = true;
      ItsSqlStore.ReInitializeDatabase(GetTemporarySQLiteDatabaseLocation());
    }
  }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.WiFi.Models
{
  public partial class RssiData
  {
    /// <summary>
    /// Logs one reading and updates the last, max and average values.
    /// </summary>
    public void Add(DateTime readTime, int rssi)
    {
      lock (_rssiDictionaryLock)
      {
        _rssiLog.Add(new KeyValuePair<DateTime, int>(readTime, rssi));
        ItsLastReadRssi = rssi;
        ItsMaxRssi = _rssiLog.Max(p => p.Value);
        UpdateAverage();
      }
      OnPropertyChanged("ItsLastReadRssi");
    }

    public void TrimOlderThan(DateTime time)
    {
      lock (_rssiDictionaryLock)
      {
        _rssiLog.RemoveAll(p => p.Key < time);
        ItsMaxRssi = _rssiLog.Count > 0 ? _rssiLog.Max(p => p.Value) : ItsLastReadRssi;
        UpdateAverage();
      }
    }

    public List<KeyValuePair<DateTime, int>> GetHistorySince(DateTime time)
    {
      lock (_rssiDictionaryLock)
      {
        return _rssiLog.Where(p => p.Key >= time).ToList();
      }
    }

    /// <summary>
    /// The readings since the threshold; the name the summaries and time lines read them under.
    /// </summary>
    public List<KeyValuePair<DateTime, int>> GetRssiHistorySinceTimeThreshold(DateTime timeThreshold)
    {
      return GetHistorySince(timeThreshold);
    }

    public void EnableWalkingAverage(DateTime startTime, DateTime endTime)
    {
      lock (_rssiDictionaryLock)
      {
        ItsWalkingAverageStartTime = startTime;
        ItsWalkingAverageEndTime = endTime;
        ItsHasWalkingAverageFlag = true;
        UpdateAverage();
      }
    }

    public void DisableWalkingAverage()
    {
      lock (_rssiDictionaryLock)
      {
        ItsHasWalkingAverageFlag = false;
        UpdateAverage();
      }
    }

    /// <summary>
    /// Averages the whole log, or only the walking-average window while one is set; an empty
    /// window keeps the last reading.
    /// </summary>
    private void UpdateAverage()
    {
      var window = ItsHasWalkingAverageFlag
        ? _rssiLog.Where(p => p.Key >= ItsWalkingAverageStartTime && p.Key <= ItsWalkingAverageEndTime).ToList()
        : _rssiLog;
      ItsAverageRssi = window.Count > 0 ? (float)window.Average(p => p.Value) : ItsLastReadRssi;
    }
  }
}

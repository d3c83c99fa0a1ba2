/*
 * Keeps a log of time and RSSI pairs with a lock object beside it, along with the average,
 * last-read and maximum RSSI and a walking-average flag with start and end times. The average,
 * last-read value and flag can be set from within the assembly; the maximum can be set only inside
 * the class.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;
using Color = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.WiFi.Models
{
  public partial class RssiData : NotificationObject
  {
    private readonly object _rssiDictionaryLock = new object();
    /// <summary>
    /// A list, unlike a dictionary, allows two entries with the same timestamp.
    /// </summary>
    private readonly List<KeyValuePair<DateTime, int>> _rssiLog = new List<KeyValuePair<DateTime, int>>();
    private float _averageRssi;
    public float ItsAverageRssi { get { return _averageRssi; } internal set { _averageRssi = value; } }
    public int ItsLastReadRssi { get; internal set; }
    public int ItsMaxRssi { get; private set; }
    private bool _hasWalkingAverageFlag;
    public bool ItsHasWalkingAverageFlag { get { return _hasWalkingAverageFlag; } internal set { _hasWalkingAverageFlag = value; } }
    public DateTime ItsWalkingAverageStartTime { get; set; }
    public DateTime ItsWalkingAverageEndTime { get; set; }
  }
}

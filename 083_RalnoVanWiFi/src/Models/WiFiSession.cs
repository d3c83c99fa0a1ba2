/*
 * A session marked by a start time and an end time.
 */
using System;

using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public class WiFiSession : ISession
  {
    public DateTime ItsStartTime { get; set; }
    public DateTime ItsEndTime { get; set; }
  }
}

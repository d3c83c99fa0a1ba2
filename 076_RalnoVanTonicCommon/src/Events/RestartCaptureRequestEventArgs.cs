using System;
using RalnoVan.Tonic.Common.Enums;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// The capture sources the restarted capture is to use.
  /// </summary>
  public class RestartCaptureRequestEventArgs : EventArgs
  {
    public TonicCaptureType ItsCaptureType { get; set; }
  }
}

using System;
using RalnoVan.Tonic.Common.Enums;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// The capture type whose default view is requested. TonicCaptureType, ItsTonicCaptureType,
  /// CaptureType and TargetTonicCapture are one value under the names its callers use;
  /// GetSelectedDefaultAdapter reads it.
  /// </summary>
  public class RequestDefaultAppViewEventArgs : EventArgs
  {
    public TonicCaptureType TonicCaptureType { get; set; }

    public TonicCaptureType ItsTonicCaptureType { get { return TonicCaptureType; } set { TonicCaptureType = value; } }

    public TonicCaptureType CaptureType { get { return TonicCaptureType; } set { TonicCaptureType = value; } }

    public TonicCaptureType TargetTonicCapture { get { return TonicCaptureType; } set { TonicCaptureType = value; } }

    public TonicCaptureType GetSelectedDefaultAdapter()
    {
      return TonicCaptureType;
    }
  }
}

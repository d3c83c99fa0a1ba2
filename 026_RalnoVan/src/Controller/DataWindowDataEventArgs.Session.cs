using System.Collections.Generic;
using RalnoVan.Model.Interface;

namespace RalnoVan.Controller
{
  /// <summary>
  /// The session the added data belongs to; the sweep-data handlers act only on their own
  /// session's data.
  /// </summary>
  public sealed partial class DataWindowDataEventArgs<T>
  {
    public DataWindowDataEventArgs(List<T> addedData, List<T> removedData, ISessionInfo sessionInfo)
      : this(addedData, removedData)
    {
      ItsSessionInfo = sessionInfo;
    }

    public ISessionInfo ItsSessionInfo { get; private set; }
  }
}

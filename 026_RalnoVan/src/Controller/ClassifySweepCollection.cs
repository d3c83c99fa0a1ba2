using System;
using System.Collections.Generic;
using RalnoVan.Model;
using RalnoVan.View;

namespace RalnoVan.Controller
{
  /// <summary>
  /// Holds the most recent sweeps along with a readings-by-RSSI hit count (raw map) and that count
  /// divided by MyMaxSweeps (normalized map).
  /// </summary>
  public sealed class ClassifySweepCollection : List<SweepData>
  {
    #region fields

    private readonly int _arrayWidth;
    private readonly int _arrayHeight;
    private int _myMaxSweeps;
    private int[,] _myRawDensityMap;
    private float[,] _myNormalizedDensityMap;
    private int _minRssiEver;
    private int _maxRssiEver;

    #endregion

    public ClassifySweepCollection(int readingsPerSweep, int rssiMax)
    {
      _arrayWidth = readingsPerSweep;
      _arrayHeight = rssiMax;
      _myRawDensityMap = new int[_arrayWidth, _arrayHeight];
      _myNormalizedDensityMap = new float[_arrayWidth, _arrayHeight];
      // Min starts at rssiMax and max at 0, so the first reading narrows both bounds.
      _minRssiEver = rssiMax; //we want to start out with this being a high number and replacing it.
      _maxRssiEver = 0; //we want to start out with this being a low number and replacing it.
    }

    #region properties

    public int MyMaxSweeps
    {
      get { return _myMaxSweeps; }
      set { _myMaxSweeps = value; }
    }

    private int[,] MyRawDensityMap
    {
      get { return _myRawDensityMap; }
      set { _myRawDensityMap = value; }
    }

    public float[,] MyNormalizedDensityMap
    {
      get { return _myNormalizedDensityMap; }
      set { _myNormalizedDensityMap = value; }
    }

    public int MinRssiEver
    {
      get { return _minRssiEver; }
      set { _minRssiEver = value; }
    }

    public int MaxRssiEver
    {
      get { return _maxRssiEver; }
      set { _maxRssiEver = value; }
    }

    #endregion

    #region public methods

    /// <summary>
    /// Resets the maps but not MinRssiEver or MaxRssiEver, so the normalization range only ever
    /// widens.
    /// </summary>
    public new void Clear()
    {
      base.Clear();
      _myRawDensityMap = new int[_arrayWidth, _arrayHeight];
      _myNormalizedDensityMap = new float[_arrayWidth, _arrayHeight];
    }

    public void AddSweeps(IEnumerable<SweepData> sweeps)
    {
      //Add new sweeps to the controller's record
      foreach (SweepData sweepData in sweeps)
      {
        Add(sweepData);
        
        for (int i = 0; i < sweepData.Count; i++)
        {
          int rssi = -1;
          try
          {
            rssi = sweepData[i];
            // An RSSI outside 0..rssiMax-1, or a reading index outside the map width, abandons the
            // rest of the batch before trimming and normalization run.
            _myRawDensityMap[i, rssi]++;
          }
          catch (IndexOutOfRangeException)
          {
            return; //it turns out that we get a few sweeps of some odd sort at device restarts.
          }
          //Update Rssis ever here, we want to eliminate this extra loop. Happens to have to be here it appears.
          if (rssi < MinRssiEver)
            MinRssiEver = rssi;
          
          if (rssi > MaxRssiEver)
            MaxRssiEver = rssi;
        }
      }
      
      //make sure we don't have more sweeps in _myClassifySweepCollection than we are allowed to have
      while (Count > MyMaxSweeps)
      {
        try
        {
          SweepData sd = base[0];
          // A null oldest entry is removed without touching the map.
          if (null == sd)
          {
            RemoveAt(0);
            continue;
          }
          for (int i = 0; i < sd.Count; i++)
          {
            try
            {
              int rssi = sd[i];
              if (_myRawDensityMap[i, rssi] > 0)
                _myRawDensityMap[i, rssi]--;
            }
            catch (IndexOutOfRangeException)
            {
              break; //it turns out that we get a few sweeps of some odd sort at device restarts.
            }
          }
        }
        catch (ArgumentOutOfRangeException)
        {
          return; //it turns out that we get a few sweeps of some odd sort at device restarts.
        }
        if (Count != 0)
          RemoveAt(0);
      }
      NormalizeDensityModel();
    }
    #endregion

    #region private methods

    private void NormalizeDensityModel()
    {
      //begin normalization
      for (int j = MinRssiEver; j <= MaxRssiEver; j++)
      {
        for (int i = 0; i < _myNormalizedDensityMap.GetLength(0); i++)
        {
          try
          {
            // The density is divided by the maximum sweep count, not the current count; for
            // example, 5 hits with MyMaxSweeps 50 give 0.1 even if only 10 sweeps are held. Only
            // rows between MinRssiEver and MaxRssiEver are rewritten.
            if (_myRawDensityMap[i, j] > 0)
              _myNormalizedDensityMap[i, j] = (float) _myRawDensityMap[i, j]/(float) _myMaxSweeps;
            else
              _myNormalizedDensityMap[i, j] = 0;
          }
          catch (IndexOutOfRangeException)
          {
            return; //it turns out that we get a few sweeps of some odd sort at device restarts.
          }
        }
      }
      //end normalization
    }
    #endregion
  }

  public class DataWindowEventArgs : EventArgs
  {
    public DataWindowEventArgs()
    {
    }
  }

  public sealed partial class DataWindowDataEventArgs<T> : DataWindowEventArgs
  {
    private List<T> _addedData;
    private List<T> _removedData;

    public DataWindowDataEventArgs(T addedData)
      : this(new List<T> {addedData}, null)
    {
    }

    public DataWindowDataEventArgs(List<T> addedData)
      : this(addedData, null)
    {
    }

    public DataWindowDataEventArgs(List<T> addedData, List<T> removedData)
    {
      AddedData = addedData;
      RemovedData = removedData;
    }

    public List<T> AddedData
    {
      get { return _addedData; }
      set { _addedData = value; }
    }

    public List<T> RemovedData
    {
      get { return _removedData; }
      set { _removedData = value; }
    }
  }
}

/*
 * Keeps a time-bounded, timestamp-ordered view of incoming Wi-Fi network records that a player can
 * slide forward, rewind or resize. It also encrypts and decrypts strings symmetrically, and tracks
 * classified devices ranked by score. DataWindowNetworkCollection sets a data start time and a
 * tail/head pair, then every public move adjusts that pair and calls ExecuteQuery. ExecuteQuery
 * appends matching records from the shared incoming collection, so callers that want to replace
 * the contents call Clear first, while the two update methods add the next slice onto what is
 * already held. ClassifiedDeviceCollection treats a device as identified by its signature name
 * plus its exact frequency.
 */
namespace RalnoVan.Controller
{
  /// <summary>
  /// A List that is itself the result window: its contents are whatever the last Clear and
  /// ExecuteQuery calls produced, in ascending timestamp order within each query.
  /// </summary>
  public sealed class DataWindowNetworkCollection : System.Collections.Generic.List<RalnoVan.Model.WiFi.NetworkData>, System.IDisposable
  {
    /// <summary>
    /// Earliest time the window may reach back to; rewinds and span changes clamp the tail against
    /// it.
    /// </summary>
    private System.DateTime _myDataStartTime;
    /// <summary>
    /// Inclusive lower bound of the query; records with a timestamp equal to it are included.
    /// </summary>
    private System.DateTime _myQueryTailTime;
    /// <summary>
    /// Exclusive upper bound of the query, so consecutive windows that share a boundary never hold
    /// the same record twice.
    /// </summary>
    private System.DateTime _myQueryHeadTime;
    public DataWindowNetworkCollection()
    {
      this.Initialize();
    }
    private System.DateTime MyDataStartTime
    {
      get
      {
        return this._myDataStartTime;
      }
      set
      {
        this._myDataStartTime = value;
      }
    }
    private System.DateTime MyQueryTailTime
    {
      get
      {
        return this._myQueryTailTime;
      }
      set
      {
        this._myQueryTailTime = value;
      }
    }
    private System.DateTime MyQueryHeadTime
    {
      get
      {
        return this._myQueryHeadTime;
      }
      set
      {
        this._myQueryHeadTime = value;
      }
    }
    /// <summary>
    /// Picks the start time as the earlier of the first network record and the first sweep record,
    /// falling back to now. Example: network 10:00:05 and sweep 10:00:02 give 10:00:02. With an
    /// active device and a 30 s window at 10:05:00, the tail becomes 10:04:30.
    /// </summary>
    public void Initialize()
    {
      this.Clear();
      this.MyDataStartTime = System.DateTime.Now;
      // Reads element 0 as the earliest record, which relies on the incoming collection being kept
      // in arrival order.
      if (RalnoVan.Model.IncomingNetworkDataCollection.Instance.Count > 0)
      {
        this.MyDataStartTime = RalnoVan.Model.IncomingNetworkDataCollection.Instance[0].MyTimestamp;
      }
      if (RalnoVan.Model.IncomingSweepCollection.Instance.IsInitialized)
      {
        if (RalnoVan.Model.IncomingSweepCollection.Instance.MySweepData.Count > 0)
        {
          System.DateTime myTimestamp = RalnoVan.Model.IncomingSweepCollection.Instance.MySweepData[0].MyTimestamp;
          if (myTimestamp < this.MyDataStartTime)
          {
            this.MyDataStartTime = myTimestamp;
          }
        }
      }
      if (RalnoVan.Model.DeviceManager.Instance.MyActiveDevice != null)
      {
        this.MyQueryHeadTime = System.DateTime.Now;
        this.MyQueryTailTime = this.MyQueryHeadTime - DataPlayer.Instance.MyDataWindow.MyTimeSpan;
      }
      else
      {
        // With no active device the window starts collapsed (tail equals head), so the first query
        // returns nothing until a move method widens it.
        this.MyQueryHeadTime = this.MyDataStartTime;
        this.MyQueryTailTime = this.MyDataStartTime;
      }
      this.ExecuteQuery();
    }
    public void Dispose()
    {
      this.Clear();
    }
    /// <summary>
    /// Filters the shared incoming collection to tail &lt;= timestamp &lt; head, sorts by timestamp
    /// and appends the result without clearing. The lock keeps other code that locks the same
    /// instance from changing it during enumeration.
    /// </summary>
    private void ExecuteQuery()
    {
      lock (RalnoVan.Model.IncomingNetworkDataCollection.Instance)
      {
        try
        {
          System.Collections.Generic.IEnumerable<RalnoVan.Model.WiFi.NetworkData> query = System.Linq.Enumerable.OrderBy<RalnoVan.Model.WiFi.NetworkData, System.DateTime>(System.Linq.Enumerable.Where<RalnoVan.Model.WiFi.NetworkData>(System.Linq.Enumerable.Where<RalnoVan.Model.WiFi.NetworkData>(RalnoVan.Model.IncomingNetworkDataCollection.Instance, (RalnoVan.Model.WiFi.NetworkData n) => n.MyTimestamp >= this.MyQueryTailTime), (RalnoVan.Model.WiFi.NetworkData n) => n.MyTimestamp < this.MyQueryHeadTime), (RalnoVan.Model.WiFi.NetworkData n) => n.MyTimestamp);
          this.AddRange(query);
        }
        catch (System.InvalidOperationException)
        {
        }
        catch (System.ArgumentOutOfRangeException)
        {
        }
      }
      // When the start time is still DateTime.MinValue and records were found, the start is taken
      // from the earliest result and both bounds collapse onto the latest one, so the next forward
      // update continues from there.
      if (this.Count > 0 && this.MyDataStartTime == System.DateTime.MinValue)
      {
        this.MyDataStartTime = this[0].MyTimestamp;
        this.MyQueryTailTime = this[this.Count - 1].MyTimestamp;
        this.MyQueryHeadTime = this[this.Count - 1].MyTimestamp;
      }
    }
    /// <summary>
    /// Puts the head at headTime and the tail one span earlier, then replaces the contents.
    /// Example: head 12:00:00 with a 1 min span gives tail 11:59:00.
    /// </summary>
    public void MoveHeadAndQuery(System.DateTime headTime, System.TimeSpan span)
    {
      this.MyQueryHeadTime = headTime;
      // Subtracting a span from DateTime.MinValue would throw ArgumentOutOfRangeException, so a
      // minimum head gets a zero-width window instead.
      if (this.MyQueryHeadTime > System.DateTime.MinValue)
      {
        this.MyQueryTailTime = this.MyQueryHeadTime - span;
      }
      else
      {
        this.MyQueryTailTime = this.MyQueryHeadTime;
      }
      this.Clear();
      this.ExecuteQuery();
    }
    /// <summary>
    /// Live mode: slides the window from the previous head up to now and appends only that slice,
    /// so the list grows without duplicates or gaps.
    /// </summary>
    public void UpdateDeviceDataCollection()
    {
      this.MyQueryTailTime = this.MyQueryHeadTime;
      this.MyQueryHeadTime = System.DateTime.Now;
      this.ExecuteQuery();
    }
    /// <summary>
    /// Keeps the head and pulls the tail back to the start time, so the list holds all history up
    /// to the head.
    /// </summary>
    public void ResetTailAndQuery()
    {
      this.MyQueryTailTime = this.MyDataStartTime;
      this.Clear();
      this.ExecuteQuery();
    }
    /// <summary>
    /// Re-runs the current window first, so Count reflects it before the bounds move. The list is
    /// not re-queried after moving. Example: start 10:00, head 10:10, rewind 5 min, manual mode, 2
    /// min span, records present: head becomes 10:05, tail 10:03, and 2 min is returned.
    /// </summary>
    public System.TimeSpan RewindAndQuery(System.TimeSpan rewindTimeSpan)
    {
      this.Clear();
      this.ExecuteQuery();
      if (this.MyQueryHeadTime - rewindTimeSpan >= this.MyDataStartTime)
      {
        this.MyQueryHeadTime -= rewindTimeSpan;
        // Only manual mode moves the tail; in auto mode the tail is left where it was.
        if (!DataPlayer.Instance.MyDataWindow.AutoMode)
        {
          this.MyQueryTailTime = this.MyQueryHeadTime;
          if (this.Count > 0)
          {
            this.MyQueryTailTime -= DataPlayer.Instance.MyDataWindow.MyTimeSpan;
            if (this.MyQueryTailTime < this.MyDataStartTime)
            {
              this.MyQueryTailTime = this.MyDataStartTime;
            }
          }
          else
          {
            this.MyQueryTailTime = this.MyDataStartTime;
          }
        }
      }
      else
      {
        // A rewind past the start lands on a 1 ms window, [start, start+1 ms), which still
        // includes records stamped exactly at the start.
        this.MyQueryHeadTime = this.MyDataStartTime + System.TimeSpan.FromMilliseconds(1.0);
        this.MyQueryTailTime = this.MyDataStartTime;
      }
      // Returns the resulting window width, but never less than 10 seconds.
      System.TimeSpan timeSpan = this.MyQueryHeadTime - this.MyQueryTailTime;
      if (timeSpan > System.TimeSpan.FromSeconds(10.0))
      {
        return timeSpan;
      }
      return System.TimeSpan.FromSeconds(10.0);
    }
    /// <summary>
    /// Keeps the head and sets the tail one span back, clamped to the start time. Example: head
    /// 10:10, span 15 min, start 10:00 gives tail 10:00.
    /// </summary>
    public void SetTimeSpanAndQuery(System.TimeSpan span)
    {
      this.MyQueryTailTime = this.MyQueryHeadTime - span;
      if (this.MyQueryTailTime < this.MyDataStartTime)
      {
        this.MyQueryTailTime = this.MyDataStartTime;
      }
      this.Clear();
      this.ExecuteQuery();
    }
    /// <summary>
    /// File playback step: advances by timeDelta and appends the new slice. Returns false once the
    /// head would pass now, after clamping it to now. Example: head 10:00:00 with delta 500 ms
    /// gives the window 10:00:00 to 10:00:00.5.
    /// </summary>
    public bool UpdateFileDataCollection(System.TimeSpan timeDelta)
    {
      this.MyQueryTailTime = this.MyQueryHeadTime;
      this.MyQueryHeadTime += timeDelta;
      if (this.MyQueryHeadTime > System.DateTime.Now)
      {
        this.MyQueryHeadTime = System.DateTime.Now;
        this.ExecuteQuery();
        return false;
      }
      this.ExecuteQuery();
      return true;
    }
  }
  /// <summary>
  /// Immutable event payload carrying a single TimeSpan.
  /// </summary>
  public sealed class TimeSpanAlteredEventArgs : System.EventArgs
  {
    private readonly System.TimeSpan _myTimeSpan;
    public TimeSpanAlteredEventArgs(System.TimeSpan time)
    {
      this._myTimeSpan = time;
    }
    public System.TimeSpan MyTimeSpan
    {
      get
      {
        return this._myTimeSpan;
      }
    }
  }
}
namespace RalnoVan.Cryptology
{
  /// <summary>
  /// Rijndael string encryption with a fixed key and IV. Each is the 16-byte MD5 digest of a UTF-8
  /// constant, which fits the default 128-bit block, so equal plaintexts always produce equal
  /// ciphertexts.
  /// </summary>
  public sealed class Cryptology
  {
    private const string Passphrase = "<passphrase>";
    private const string InjectionVector = "<initialization-vector>";
    public Cryptology()
    {
    }
    /// <summary>
    /// Converts the text to ASCII bytes, so non-ASCII characters become '?'. It then encrypts with
    /// the default CBC mode and PKCS7 padding and returns Base64. Example: 5 characters pad to one
    /// 16-byte block, which gives 24 Base64 characters.
    /// </summary>
    public static string EncryptString(string plainText)
    {
      System.Security.Cryptography.MD5CryptoServiceProvider mD5CryptoServiceProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();
      System.Text.UTF8Encoding uTF8Encoding = new System.Text.UTF8Encoding();
      System.Security.Cryptography.RijndaelManaged rijndaelManaged = new System.Security.Cryptography.RijndaelManaged();
      rijndaelManaged.Key = mD5CryptoServiceProvider.ComputeHash(uTF8Encoding.GetBytes(Passphrase));
      rijndaelManaged.IV = mD5CryptoServiceProvider.ComputeHash(uTF8Encoding.GetBytes(InjectionVector));
      System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
      System.Security.Cryptography.ICryptoTransform transform = rijndaelManaged.CreateEncryptor();
      System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, transform, System.Security.Cryptography.CryptoStreamMode.Write);
      byte[] bytes = System.Text.Encoding.ASCII.GetBytes(plainText);
      cryptoStream.Write(bytes, 0, bytes.Length);
      // Writes the padded final block; without it the last block would be missing from the memory
      // stream read on the next line.
      cryptoStream.FlushFinalBlock();
      byte[] array = memoryStream.ToArray();
      memoryStream.Close();
      cryptoStream.Close();
      string result = System.Convert.ToBase64String(array, 0, array.Length);
      return result;
    }
    /// <summary>
    /// Reverses EncryptString. Bad Base64 throws FormatException, and a wrong key or padding throws
    /// CryptographicException. The finally block closes both streams on either path, and only ASCII
    /// text survives the round trip.
    /// </summary>
    public static string DecryptString(string cipherText)
    {
      System.Security.Cryptography.MD5CryptoServiceProvider mD5CryptoServiceProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();
      System.Text.UTF8Encoding uTF8Encoding = new System.Text.UTF8Encoding();
      System.Security.Cryptography.RijndaelManaged rijndaelManaged = new System.Security.Cryptography.RijndaelManaged();
      rijndaelManaged.Key = mD5CryptoServiceProvider.ComputeHash(uTF8Encoding.GetBytes(Passphrase));
      rijndaelManaged.IV = mD5CryptoServiceProvider.ComputeHash(uTF8Encoding.GetBytes(InjectionVector));
      System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
      System.Security.Cryptography.ICryptoTransform transform = rijndaelManaged.CreateDecryptor();
      System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, transform, System.Security.Cryptography.CryptoStreamMode.Write);
      string @string;
      try
      {
        byte[] array = System.Convert.FromBase64String(cipherText);
        cryptoStream.Write(array, 0, array.Length);
        cryptoStream.FlushFinalBlock();
        byte[] bytes = memoryStream.ToArray();
        @string = System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length);
      }
      finally
      {
        memoryStream.Close();
        cryptoStream.Close();
      }
      return @string;
    }
  }
}
namespace RalnoVan.DeviceClassification
{
  /// <summary>
  /// A device matched to a classifier signature at one marker index. Ordering is by descending
  /// score.
  /// </summary>
  public sealed class ClassifiedDevice : System.IComparable<RalnoVan.DeviceClassification.ClassifiedDevice>
  {
    /// <summary>
    /// Shared across all instances; it hands each new device the next index in creation order.
    /// </summary>
    private static int _counter;
    private readonly int _markerIndex;
    private System.DateTime _myLastUpdateTime;
    private int _myIndex;
    private RalnoVan.DeviceClassification.ClassifierSignature _myClassifierSignature;
    private float _myAmplitude;
    private float _myScore;
    private string _myName;
    public ClassifiedDevice()
    {
      this.MyIndex = RalnoVan.DeviceClassification.ClassifiedDevice._counter++;
      this.MyLastUpdateTime = System.DateTime.Now;
    }
    public ClassifiedDevice(RalnoVan.DeviceClassification.ClassifierSignature classifierSignature, float score, int markerIndex, float amplitude) : this()
    {
      this.MyClassifierSignature = classifierSignature;
      this.MyScore = score;
      this._markerIndex = markerIndex;
      this.MyAmplitude = amplitude;
    }
    /// <summary>
    /// Browsable(false) and Bindable(false) hide a property from property grids and data binding,
    /// while DisplayName sets the shown label.
    /// </summary>
    [System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false)]
    public System.DateTime MyLastUpdateTime
    {
      get
      {
        return this._myLastUpdateTime;
      }
      set
      {
        this._myLastUpdateTime = value;
      }
    }
    [System.ComponentModel.Browsable(false), System.ComponentModel.Bindable(false)]
    public int MyIndex
    {
      get
      {
        return this._myIndex;
      }
      private set
      {
        this._myIndex = value;
      }
    }
    [System.ComponentModel.Browsable(false), System.ComponentModel.Bindable(false)]
    public RalnoVan.DeviceClassification.ClassifierSignature MyClassifierSignature
    {
      get
      {
        return this._myClassifierSignature;
      }
      private set
      {
        this._myClassifierSignature = value;
      }
    }
    [System.ComponentModel.DisplayName("Amplitude")]
    public float MyAmplitude
    {
      get
      {
        return this._myAmplitude;
      }
      set
      {
        this._myAmplitude = value;
      }
    }
    [System.ComponentModel.DisplayName("Score")]
    public float MyScore
    {
      get
      {
        return this._myScore;
      }
      set
      {
        this._myScore = value;
      }
    }
    [System.ComponentModel.DisplayName("Name")]
    public string MyName
    {
      get
      {
        return this._myName;
      }
      set
      {
        this._myName = value;
      }
    }
    /// <summary>
    /// Computed on each read from the signature at the stored marker index. It needs the signature
    /// that only the four-argument constructor sets.
    /// </summary>
    [System.ComponentModel.DisplayName("Frequency")]
    public float MyFrequency
    {
      get
      {
        return this.MyClassifierSignature.HighWaterFreqMHz(this._markerIndex);
      }
    }
    [System.ComponentModel.Browsable(false), System.ComponentModel.Bindable(false)]
    public float MyLeftEdgeFreqMHz
    {
      get
      {
        return this.MyClassifierSignature.LeftEdgeMhz(this._markerIndex);
      }
    }
    [System.ComponentModel.Bindable(false), System.ComponentModel.Browsable(false)]
    public float MyRightEdgeFreqMHz
    {
      get
      {
        return this.MyClassifierSignature.RightEdgeMhz(this._markerIndex);
      }
    }
    /// <summary>
    /// Reversed comparison so that sorting puts the highest score first. Example: 0.9 against 0.5
    /// returns -1.
    /// </summary>
    public int CompareTo(RalnoVan.DeviceClassification.ClassifiedDevice other)
    {
      if (this.MyScore < other.MyScore)
      {
        return 1;
      }
      if (this.MyScore == other.MyScore)
      {
        return 0;
      }
      return -1;
    }
  }
}
namespace RalnoVan.DeviceClassification
{
  /// <summary>
  /// A device counts as the same one when its signature name and its exact float frequency both
  /// match.
  /// </summary>
  public sealed class ClassifiedDeviceCollection : System.Collections.Generic.List<RalnoVan.DeviceClassification.ClassifiedDevice>
  {
    public ClassifiedDeviceCollection()
    {
    }
    /// <summary>
    /// Updates the first match in place and keeps its original index and signature. Otherwise it
    /// appends the new device. Returns true only when the device was added.
    /// </summary>
    public bool AddUnique(RalnoVan.DeviceClassification.ClassifiedDevice transmitter)
    {
      bool flag = true;
      for (int i = 0; i < this.Count; i++)
      {
        if (transmitter.MyClassifierSignature.MyName.Equals(this[i].MyClassifierSignature.MyName) && transmitter.MyFrequency == this[i].MyFrequency)
        {
          this[i].MyAmplitude = transmitter.MyAmplitude;
          this[i].MyScore = transmitter.MyScore;
          this[i].MyLastUpdateTime = System.DateTime.Now;
          this[i].MyName = transmitter.MyName;
          flag = false;
          break;
        }
      }
      if (flag)
      {
        this.Add(transmitter);
      }
      return flag;
    }
    /// <summary>
    /// Removes only the first device matching the name and frequency; returns whether one was
    /// found.
    /// </summary>
    public bool Remove(RalnoVan.DeviceClassification.ClassifierSignature classifierSignature, float freq)
    {
      bool result = false;
      RalnoVan.DeviceClassification.ClassifiedDevice classifiedDevice = this.Find(classifierSignature, freq);
      if (classifiedDevice != null)
      {
        base.Remove(classifiedDevice);
        result = true;
      }
      return result;
    }
    /// <summary>
    /// Linear scan that returns the first device with an equal signature name and exactly equal
    /// frequency, or null when there is none.
    /// </summary>
    public RalnoVan.DeviceClassification.ClassifiedDevice Find(RalnoVan.DeviceClassification.ClassifierSignature classifierSignature, float freq)
    {
      using (System.Collections.Generic.List<RalnoVan.DeviceClassification.ClassifiedDevice>.Enumerator enumerator = base.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          RalnoVan.DeviceClassification.ClassifiedDevice current = enumerator.Current;
          if (current.MyClassifierSignature.MyName.Equals(classifierSignature.MyName) && current.MyFrequency == freq)
          {
            return current;
          }
        }
      }
      return null;
    }
  }
}

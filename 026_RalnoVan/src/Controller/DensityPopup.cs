using System;
using System.Drawing;
using RalnoVan.Model;
using RalnoVan.WiSpy;
using RalnoVan.Diagnostics;
using RalnoVan.View;

namespace RalnoVan.Controller
{
        /// <summary>
        /// This object encapsulates the data collected for a density bitmap
        /// over a period time.
        /// </summary>
        public partial class DensityPopup
        {
                /// <summary>
                /// A 1x1 bitmap lets the Bitmap getter return a usable image before CreateBitmap
                /// has run.
                /// </summary>
                private Bitmap _bitmap = new Bitmap(1, 1); // create with sane minimal size

                /// <summary>
                /// Serializes access to the bitmap.
                /// </summary>
                private readonly object _bitmapSync = new object();

                /// <summary>
                /// The time entire popup was started (is inclusive)
                /// </summary>
                public DateTime ItsHeadTime;

                /// <summary>
                /// The time entire popup was ended (is exclusive)
                /// </summary>
                public DateTime ItsTailTime = DateTime.MaxValue;

                /// <summary>
                /// Defaults apply until Reconfigure finds stored sweeps. The drawn rows cover
                /// _bitmapBottom through _bitmapHeight inclusive, so 180 - 44 + 1 = 137 rows.
                /// </summary>
                private int _bitmapHeight = 180;
                private int _bitmapBottom = 44; // could get this from sweep data min, but requires careful syncing

                /// <summary>
                /// Merge combines only amplitude rows below this value, so it must not exceed
                /// MAX_HEIGHT.
                /// </summary>
                private int _maxRssi;

                /// <summary>
                /// These bound the count array. A sweep with more than 4096 readings, or any
                /// reading of 256 or more, makes AddSweep return false.
                /// </summary>
                private const int MAX_WIDTH = 1024 * 4; // one extra spot i guess for each megahertz
                private const int MAX_HEIGHT = 256;     // "

                /// <summary>
                /// This array will hold our density data.  It contains a count
                /// of how often each amplitude (second index) was seen at each
                /// frequency point (first index).
                /// </summary>
                private int[,] _myMultidimensionalArray;

                /// <summary>
                /// The number of sweeps accumulated in this popup
                /// </summary>
                public int Count { get; private set; }
                /// <summary>
                /// Zero means the session was not known when Reconfigure ran. CreateBitmap then
                /// draws nothing, and DensityPopupCollection replaces such a popup.
                /// </summary>
                public int ItFrequencyPoints { get; set; }

                /// <summary>
                /// The data store for readings
                /// </summary>
                private DataStore _dataStore;

                private Logger _logger;

                /// <summary>
                /// A dirty flag for the bitmap
                /// This flag assumes that the bitmap was never filled to begin with
                /// and needs to be initialized
                /// </summary>
                public bool ItsStaleBitmapFlag
                {
                        get;
                        set;
                }

                public DensityPopup(DataStore dataStore)
                {
                        // This must be set before Reconfigure, which reads the data store.
                        _dataStore = dataStore;

                        _logger = new Logger(this);
                        Reconfigure();
                }

                /// <summary>
                /// Adds a reading to the current DensityPopup.  
                /// </summary>
                /// <param name="sweep"></param>
                /// <returns></returns>
                public bool AddSweep(SweepData sweep)
                {
                        // A popup without a count array rejects every sweep.
                        if(_myMultidimensionalArray == null)
                        {
                                return false;
                        }

                        // Reading i counts one hit in column i at the row equal to its value. For
                        // example, reading 3 with value 120 increments [3, 120].
                        for(int i = 0; i < sweep.Count; ++i)
                        {
                                try
                                {
                                        _myMultidimensionalArray[i, sweep[i]]++;
                                }
                                catch (IndexOutOfRangeException e)
                                {
                                        _logger.Warn(e.ToString());
                                        // Returning here skips Count and the time updates, so the
                                        // sweep is not counted.
                                        return false;
                                }


                        }
                        Count++;
                        // MaxValue means no sweep yet. The tail is therefore taken only from the
                        // first sweep, while the head advances to the latest timestamp.
                        if (ItsTailTime == DateTime.MaxValue)
                        {
                                ItsTailTime = sweep.ItsTimestamp;
                        }

                        if (sweep.ItsTimestamp > ItsHeadTime)
                                ItsHeadTime = sweep.ItsTimestamp;

                        return true;
                }

                /// <summary>
                /// Creates a density bitmap based on the _myMultidimensionalArray array.
                /// </summary>
                public void CreateBitmap()
                {
                        // Without a frequency-point count there is no width, so the previous
                        // bitmap is kept.
                        if(ItFrequencyPoints == 0)
                        {
                                return;
                        }
                        // The new bitmap is built entirely inside the lock. The Bitmap getter
                        // waits on the same lock, so a reader never gets an image that is still
                        // being drawn.
                        lock (_bitmapSync)
                        {
                                // After Reconfigure the height is 178, so a noise floor of 44
                                // gives 178 - 44 + 1 = 135 rows.
                                _bitmap = new Bitmap(ItFrequencyPoints, _bitmapHeight - _bitmapBottom + 1);

                                // here r and c refer to the inverted rows and columns. Therefore the descriptions are opposite the names.
                                for (int c = _bitmapBottom; c <= _bitmapHeight; c++)
                                {
                                        // Rows are flipped so the highest amplitude lands at y 0
                                        // and _bitmapBottom lands on the last row.
                                        var y = _bitmapHeight - c;
                                        for (int r = 0; r < ItFrequencyPoints; r++)
                                        {
                                                // Cells that were never hit stay transparent.
                                                if (_myMultidimensionalArray[r, c] <= 0)
                                                        continue;

                                                try
                                                {
                                                        // This is the share of sweeps that hit the cell. For
                                                        // example, 3 hits over 30 sweeps gives 0.1.
                                                        var avg = _myMultidimensionalArray[r, c] / (float)Count;
                                                        // The color depends on the amplitude row within the
                                                        // bottom..height range, and the cell's share sets
                                                        // its transparency.
                                                        Color color = ColorCalculator.GetColorUsingAlgorithm(c, _bitmapBottom, _bitmapHeight, false);
                                                        _bitmap.SetPixel(r, y, ColorCalculator.GetTransparencyOfColor(color, avg, 0, .02f));
                                                }
                                                catch (IndexOutOfRangeException e)
                                                {
                                                        _logger.Warn(e.ToString());
                                                        // Drawing stops here, and the bitmap drawn so far
                                                        // stays in place.
                                                        return;
                                                }
                                                catch (ArgumentOutOfRangeException e)
                                                {
                                                        _logger.Warn(e.ToString());
                                                        return;
                                                }
                                        }
                                }
                        }
                }

                /// <summary>
                /// This function combines like popups, for summarizing.
                /// </summary>
                /// <param name="popup"></param>
                public void Merge(DensityPopup popup)
                {
                        // combine the count of all frequency-amplitude pairs
                        for (int c = 0; c < _maxRssi; ++c)
                        {
                                // Only the first ItFrequencyPoints columns and the rows below
                                // _maxRssi are summed. Both popups are assumed to share this
                                // session layout.
                                for(int r = 0; r < ItFrequencyPoints; r++)
                                {
                                        _myMultidimensionalArray[r, c] += popup._myMultidimensionalArray[r, c];
                                }
                        }

                        // update times
                        Count += popup.Count;

                        // The merged popup spans from the earlier tail to the later head.
                        if (popup.ItsHeadTime > ItsHeadTime)
                                ItsHeadTime = popup.ItsHeadTime;
                        if (popup.ItsTailTime < ItsTailTime)
                                ItsTailTime = popup.ItsTailTime;

                        // the source has changed and requires a new bitmap for display
                        ItsStaleBitmapFlag = true;
                }

                /// <summary>
                /// Updates the density parameters based on the settings in the datastore.  
                /// Must be called whenever the user picks a different session dataset to view.
                /// </summary>
                public void Reconfigure()
                {			
                        // With no stored sweeps the current settings are left as they are.
                        if (_dataStore.SweepCount != 0)
                        {
                                _bitmapBottom = _dataStore.ItsSessionInfo.ItsExpectedNoiseFloorRssi;
                                // This fixed top row replaces the default of 180 once a session is
                                // loaded.
                                _bitmapHeight = 178;
                                ItFrequencyPoints = _dataStore.ItsSessionInfo.ItsReadingsPerSweep;
                                _maxRssi = _dataStore.ItsSessionInfo.ItsMaxRssi;
                        }

                        // The array is always reallocated, so every frequency-amplitude count
                        // collected so far is discarded.
                        _myMultidimensionalArray = new int[MAX_WIDTH, MAX_HEIGHT];
                }

                /// <summary>
                /// retrieves the bitmap
                /// </summary>
                /// <returns></returns>
                public Bitmap Bitmap
                {
                        // Only this class can replace the bitmap.
                        private set { _bitmap = value; }
                        get
                        {
                                Bitmap temp;
                                // This waits for any rebuild in progress in CreateBitmap before
                                // handing out the reference.
                                lock (_bitmapSync)
                                {
                                        temp = _bitmap;
                                }
                                return temp;
                        }
                }
        }
}

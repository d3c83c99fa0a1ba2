using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Model;
using RalnoVan.WiSpy;

namespace RalnoVan.Controller
{
        /// <summary>
        /// List
        /// </summary>
        public partial class DensityPopupCollection : List<DensityPopup>
        {
                /// <summary>
                /// The number of readings to be summarized in a single densitypopup.
                /// Must preferrably be divisible by 2.  Also, smaller is faster.
                /// </summary>
                private const int MergeWindow = 30;

                /// <summary>
                /// This is the number of sweeps a popup takes before it is closed. It doubles after
                /// every merge (20, 40, 80...), so new popups keep pace with the merged ones before
                /// them.
                /// </summary>
                private int _currentMergeWindow = 20;

                /// <summary>
                /// Used in the AddSweeps function to attach sweeps to
                /// a particular popup.
                /// </summary>
                private DensityPopup _currentDesityPopup;

                /// <summary>
                /// The data store for readings
                /// </summary>
                private DataStore _dataStore;

                /// <summary>
                /// Constructor
                /// </summary>
                /// <param name="dataStore">The datastore with the sweep points</param>
                /// <param name="densityPopup">A densitypopup instance</param>
                public DensityPopupCollection(DataStore dataStore, DensityPopup densityPopup)
                {
                        _dataStore = dataStore;
                        // The popup passed in may have zero frequency points, in which case
                        // AddSweeps replaces it on the first sweep.
                        _currentDesityPopup = densityPopup;
                }

                /// <summary>
                /// Adds sweeps to an existing density popup or a new one
                /// </summary>
                /// <param name="sweeps">The sweeps from the datastore</param>
                public void AddSweeps(IEnumerable<SweepData> sweeps)
                {
                        // The sweeps are copied to an array first, so the loop works on a fixed
                        // snapshot.
                        SweepData[] sweepArray = new SweepData[sweeps.Count()];
                        sweeps.ToList().CopyTo(sweepArray);


                        foreach (var sweep in sweepArray)
                        {

                                // check to make sure it was initialized properly
                                if (_currentDesityPopup.ItFrequencyPoints == 0)
                                {
                                        // A popup created before any sweep was stored has no
                                        // layout, so a fresh one reads the current session.
                                        _currentDesityPopup = new DensityPopup(_dataStore);
                                }

                                if (!_currentDesityPopup.AddSweep(sweep))
                                {
                                        // One rejected sweep ends the batch, and the rest of this
                                        // call's sweeps are not added.
                                        break;
                                }

                                // A full popup joins the list and is marked stale so it gets drawn
                                // below.
                                if (_currentDesityPopup.Count >= _currentMergeWindow)
                                {
                                        _currentDesityPopup.ItsStaleBitmapFlag = true;

                                        // add it and check the accumulator
                                        Add(_currentDesityPopup);
                                        // Once 30 closed popups are held, adjacent pairs are
                                        // merged to halve the list.
                                        if (Count >= MergeWindow)
                                        {
                                                MergeDiscretePopups();
                                        }

                                        // start a new one
                                        _currentDesityPopup = new DensityPopup(_dataStore);
                                }
                        }

                        // Only stale popups are redrawn. The popup still filling is not in the
                        // list and is not drawn here.
                        foreach (DensityPopup d in this)
                        {
                                if(!d.ItsStaleBitmapFlag)
                                {
                                        continue;
                                }
                                d.CreateBitmap();
                        }
                }

                public new void Clear()
                {
                        base.Clear();
                        // Starting a new popup keeps the next batch from continuing the old one.
                        _currentDesityPopup = new DensityPopup(_dataStore);
                }

                #region derp

                /// <summary>
                /// discovers the correct popup at a given moment in time.
                /// </summary>
                /// <param name="time"></param>
                /// <returns></returns>
                public DensityPopup GetPopupAt(DateTime time)
                {
                        // walk back from the newest popup while the requested
                        // render point is not after the popup's head
                        var index = Count - 1;
                        // This returns the popup just after the newest one whose head is before
                        // the time. For heads 10, 20 and 30: time 25 gives head 30, time 5 gives
                        // head 10, and time 35 gives null.
                        while (index >= 0 && time <= this[index].ItsHeadTime)
                        {
                                index--;
                        }
                        if (++index < Count && index >= 0)
                                return this[index];
                        else
                                return null;
                }

                /// <summary>
                /// Summarizes two popups and times into a single popup and time.
                /// </summary>
                private void MergeDiscretePopups()
                {
                        // Popup i absorbs i+1, which is then removed, so the next step pairs the
                        // following two. For example, 30 popups become 15. With an odd count the
                        // last popup stays unmerged.
                        for (int i = 0; i < Count - 1; i++)
                        {
                                this[i].Merge(this[i + 1]);
                                RemoveAt(i + 1);
                        }
                        _currentMergeWindow *= 2;
                }

                #endregion
        }
}

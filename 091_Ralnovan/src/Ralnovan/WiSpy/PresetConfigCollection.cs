using System.Collections;
using System.Collections.Generic;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// A collection of SweepPresets.
    /// </summary>
    public class PresetConfigCollection : IEnumerable<PresetConfig>
    {
        #region Data
        /// <summary>
        /// The list of sweep presets.
        /// </summary>
        private List<PresetConfig> _presetList;
        #endregion

        #region Constructor
        /// <summary>
        /// Create a new empty list of sweep presets.
        /// </summary>
        public PresetConfigCollection()
        {
            _presetList = new List<PresetConfig>();
        }

        public PresetConfigCollection(List<PresetConfig> configs)
        {
            // The given elements are copied into a new list, so later changes to configs do not
            // reach this collection. A null argument throws ArgumentNullException.
            _presetList = new List<PresetConfig>(configs);
        }
        #endregion

        #region Collection members
        /// <summary>
        /// The number of presets in the list.
        /// </summary>
        public int Count
        {
            get
            {
                lock (this)
                {
                    return _presetList.Count;
                }
            }
        }
        /// <summary>
        /// Get a preset by it's list index.
        /// </summary>
        /// <param name="index">The index of the preset you are trying to get.</param>
        public PresetConfig this[int index]
        {
            get
            {
                lock (this)
                {
                    // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
                    return _presetList[index];
                }
            }
        }
        /// <summary>
        /// Get a preset by name.
        /// </summary>
        /// <param name="name">The name of the preset you are trying to acquire.</param>
        /// <returns>Returns the first preset matching the name, or null if not found.</returns>
        public PresetConfig this[string name]
        {
            get
            {
                // The first preset whose name matches exactly is returned, using a case-sensitive
                // ordinal comparison. A null name matches nothing and gives null.
                foreach (PresetConfig preset in _presetList)
                {
                    if (preset.Name.Equals(name))
                    {
                        return preset;
                    }
                }
                return null;
            }
        }

        public List<PresetConfig> List
        {
            get { return _presetList; }
        }

        /// <summary>
        /// Add a new preset to the collection.
        /// </summary>
        /// <param name="preset">The Preset to add.</param>
        /// <returns>Returns false if the preset is already in the collection or true if 
        /// the preset was added.</returns>
        public bool Add(PresetConfig preset)
        {
            bool presetAdded = false;

            lock (this)
            {
                // Duplicates are judged by PresetConfig's Equals, so adding an equal preset again
                // returns false and leaves the list unchanged.
                if (!_presetList.Contains(preset))
                {
                    _presetList.Add(preset);
                    presetAdded = true;
                }
            }
            return presetAdded;
        }

        /// <summary>
        /// Remove the specified Preset from the collection.
        /// </summary>
        /// <param name="preset">The preset you would like to remove.</param>
        /// <returns>Returns true if the preset was successfully removed from the collection.</returns>
        public bool Remove(PresetConfig preset)
        {
            lock (this)
            {
                // Only the first equal entry is removed.
                return _presetList.Remove(preset);
            }
        }

        public PresetConfig Find(System.Predicate<PresetConfig> matchFunction)
        {
            lock (this)
            {
                // Returns the first preset the predicate accepts, or null when none does.
                return _presetList.Find(matchFunction);
            }
        }

        public bool Contains(PresetConfig preset)
        {
            lock (this)
            {
                return _presetList.Contains(preset);
            }
        }
        #endregion

        #region IEnumerable<PresetSettings> Members

        /// <summary>
        /// Get an enumerator of this collection.
        /// </summary>
        /// <returns>An IEnumerator that can be used to walk through 
        /// all the entries in this collection.</returns>
        public IEnumerator<PresetConfig> GetEnumerator()
        {
            lock (this)
            {
                return _presetList.GetEnumerator();
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Collections;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Ordered, duplicate-free list of sweep presets; mutations and most reads take a lock on the
    /// collection itself.
    /// </summary>
    public class PresetConfigCollection : IEnumerable<PresetConfig>
    {
        List<PresetConfig> _presetList;

        public PresetConfigCollection()
        {
            _presetList = new List<PresetConfig>();
        }

        public PresetConfigCollection(List<PresetConfig> configs)
        {
            // Copies the given list, so later changes to the caller's list do not show up here.
            _presetList = new List<PresetConfig>(configs);           
        }

        public int Count
        {
            get { lock (this) { return _presetList.Count; } }
        }

        public PresetConfig this[int index]
        {
            get
            {
                lock (this)
                {
                    return _presetList[index];
                }
            }
        }

        /// <summary>
        /// Case-sensitive name match returning the first hit, or null when no preset has that name.
        /// </summary>
        public PresetConfig this[string name]
        {
            get
            {
                foreach (PresetConfig p in _presetList)
                {
                    if (p.Name.Equals(name))
                    {
                        return p;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Hands out the live inner list; callers that change it bypass both the lock and the
        /// duplicate check in Add.
        /// </summary>
        public List<PresetConfig> List
        {
            get { return _presetList; }
        }

        public IEnumerator<PresetConfig> GetEnumerator()
        {
            lock (this)
            {
                // The lock only covers creating the enumerator; iteration itself runs unlocked.
                return _presetList.GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns false without adding when an equal preset (by PresetConfig's equality) is
        /// already present.
        /// </summary>
        public bool Add(PresetConfig preset)
        {
            bool ret = false;
            lock (this)
            {
                if (!_presetList.Contains(preset))
                {
                    _presetList.Add(preset);
                    ret = true;
                }
            }
            return ret;
        }

        public bool Remove(PresetConfig preset)
        {
            lock (this)
			{
				return _presetList.Remove(preset);
			}
        }

        public PresetConfig Find(Predicate<PresetConfig> matchFunction)
        {
            lock (this)
			{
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
    }
}

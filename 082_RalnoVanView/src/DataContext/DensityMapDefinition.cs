/*
 * Holds one density map's arrays: raw counts, normalized values and a color map, with a ceiling in
 * dBm and in RSSI. The arrays are guarded by a shared lock object that the properties never take
 * themselves.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RalnoVan.View.DataContext
{
    [SuppressMessage ("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "Text must be tested for empty string")]
    [SuppressMessage ("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Required for Object Property tree")]
    [SuppressMessage ("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Named consistently with other namespaces")]
    [SuppressMessage ("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Required to model spectral properties.")]
	public partial class DensityMapDefinition
    {
        /// <summary>
        /// Readonly and exposed through ItsDataLock, so every instance keeps one lock for its
        /// lifetime. Code that reads or replaces the maps must lock on it itself.
        /// </summary>
        private readonly Object itsDataLock = new Object ();
        private int[,] _ItsColorMap;
        private float _ItsDataCeilingDbm;
        private int _itsDataCeilingRssi;
        private float[,] _ItsNormalizedDensityMap;
        /// <summary>
        /// Array dimensions are not set or checked here; the raw, normalized and color maps may
        /// differ in shape unless producers match them.
        /// </summary>
        private int[,] _itsRawDensityMap;

        public int[,] ItsColorMap
        {
            get { return _ItsColorMap; }
            set { _ItsColorMap = value; }
        }

        public float ItsDataCeilingDbm
        {
            get { return _ItsDataCeilingDbm; }
            set { _ItsDataCeilingDbm = value; }
        }

        public int ItsDataCeilingRssi
        {
            get { return _itsDataCeilingRssi; }
            set { _itsDataCeilingRssi = value; }
        }

        public object ItsDataLock { get { return itsDataLock; } }

        public float[,] ItsNormalizedDensityMap
        {
            get { return _ItsNormalizedDensityMap; }
            set { _ItsNormalizedDensityMap = value; }
        }

        public int[,] ItsRawDensityMap
        {
            get { return _itsRawDensityMap; }
            set { _itsRawDensityMap = value; }
        }
    }
}

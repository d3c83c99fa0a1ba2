using System.Collections.Generic;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Inssider.Services
{
    // The IAppFeatureProvider members over _featuresDictionary. No caller names a feature key, so each
    // Supports* member asks HasFeature for the feature it names.
    public partial class BaseAppFeatureProvider
    {
        public BaseAppFeatureProvider()
        {
            _featuresDictionary = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Marks the feature present.
        /// </summary>
        public void AddFeature( string key )
        {
            _featuresDictionary[key] = true;
        }

        /// <summary>
        /// Marks the feature absent; the key keeps its false entry.
        /// </summary>
        public void RemoveFeature( string key )
        {
            _featuresDictionary[key] = false;
        }

        /// <summary>
        /// True only when the key is present and set to true.
        /// </summary>
        public bool HasFeature( string key )
        {
            bool present;
            return key != null && _featuresDictionary.TryGetValue( key, out present ) && present;
        }

        /// <summary>
        /// A copy of every key with its on/off state.
        /// </summary>
        public IDictionary<string, bool> GetAllFeatures()
        {
            return new Dictionary<string, bool>( _featuresDictionary );
        }

        public bool SupportsAliasing( )
        {
            return HasFeature( "Aliasing" );
        }

        public bool SupportsChannels( )
        {
            return HasFeature( "Channels" );
        }

        public bool SupportsSsidAutoComplete()
        {
            return HasFeature( "SsidAutoComplete" );
        }
    }
}

/*
 * Contract for string-keyed features that can be added, removed, checked one at a time or read
 * together as a key-to-flag dictionary, plus three fixed capability checks.
 */
using System.Collections.Generic;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IAppFeatureProvider
    {
        void AddFeature( string key );

        bool HasFeature( string key );

        bool SupportsSsidAutoComplete();

        bool SupportsAliasing( );

        bool SupportsChannels( );

        IDictionary<string, bool> GetAllFeatures();

        void RemoveFeature( string key );
    }
}

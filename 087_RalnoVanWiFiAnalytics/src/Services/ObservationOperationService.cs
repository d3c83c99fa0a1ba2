/*
 * Remembers which observations the user has hidden, so that IsValid can filter them out. Each
 * observation is identified by a string key built from its context id, channel band and type.
 * Dismissed keys live only in memory, so they are lost when the service is created again. Deleted
 * keys are loaded from app settings in the constructor, and the full set is written back whenever
 * a new key is added.
 */
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFiAnalytics.Enums;

namespace RalnoVan.WiFiAnalytics.Services
{
    [Export]
    public class ObservationOperationService
    {
        /// <summary>
        /// The setting name under which deleted keys are both read and written.
        /// </summary>
        const string deletedObservationsKey = "deletedObservations";
        StringCollection _invalidObservations;
        StringCollection _deletedObservations;

        readonly IAppSettingsAccessor _settingsAccessor;

        [ImportingConstructor]
        public ObservationOperationService(IAppSettingsAccessor settingsAccessor)
        {
            _settingsAccessor = settingsAccessor;
            // Loading here makes IsValid respect deletions saved in earlier runs as soon as the
            // service exists.
            InitializeObservations();
        }

        void InitializeObservations()
        {
            _invalidObservations = new StringCollection();
            _deletedObservations = new StringCollection();
            LoadDeletedObservations();
        }

        void LoadDeletedObservations()
        {
            var storedObservations = _settingsAccessor.ReadDefaultSetting<StringCollection>(deletedObservationsKey);
            // A null result means nothing has been stored yet, and the deleted set then stays
            // empty.
            if (storedObservations != null)
            {
                foreach (var item in storedObservations)
                {
                    _deletedObservations.Add(item);
                }
            }
        }

        public void DismissObservation(Models.Observation observation)
        {
            if (observation == null)
                return;
            string dictionaryKey = GetObservationDictionaryKey(observation.Type, observation.ChannelBand, observation.ContextId);

            // The check keeps each dismissed key only once.
            if (!_invalidObservations.Contains(dictionaryKey))
                _invalidObservations.Add(dictionaryKey);

        }

        public void DeleteObservation(Models.Observation observation)
        {
            if (observation == null)
                return;

            string dictionaryKey = GetObservationDictionaryKey(observation.Type, observation.ChannelBand, observation.ContextId);

            // An already deleted key returns early, so the setting is not rewritten.
            if (_deletedObservations.Contains(dictionaryKey))
                return;

            _deletedObservations.Add(dictionaryKey);

            _settingsAccessor.WriteDefaultSetting<StringCollection>(deletedObservationsKey, _deletedObservations);

        }

        /// <summary>
        /// Every key is built here, so dismiss, delete and IsValid agree. For example, context
        /// "ap1" gives "ap1-{band}-{type}", with the enum names filled in. A null context gives a
        /// key that starts with "-".
        /// </summary>
        internal string GetObservationDictionaryKey(ObservationType observationType, ChannelBand band, string contextId)
        {
            return string.Format("{0}-{1}-{2}", contextId, band, observationType);
        }

        bool Contains(string key)
        {
            return _invalidObservations.Contains(key);
        }

        bool ContainsDeletedObservation(string key)
        {
            return _deletedObservations.Contains(key);
        }

        public bool IsValid(ObservationType type, ChannelBand band, string contextId)
        {
            string key = GetObservationDictionaryKey(type, band, contextId);


            // An observation is invalid if its key is in either the dismissed set or the deleted
            // set.
            if (Contains(key))
                return false;

            return ContainsDeletedObservation(key) == false;
        }

    }
}

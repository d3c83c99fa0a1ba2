/*
 * Carries a list of Classifier objects as event data for a change in the active classifier
 * collection; the list is set once by the constructor and is read-only afterward.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Model.Classification.Domain;

namespace RalnoVan.Controller.DeviceClassification
{
        public class ActiveClassifierCollectionChangedEventArgs : EventArgs
        {

                private List<Classifier> _itsClassifierCollection;

                public ActiveClassifierCollectionChangedEventArgs(List<Classifier> collection)
                {
                        ItsClassifierCollection = collection;
                }

                public List<Classifier> ItsClassifierCollection { get { return _itsClassifierCollection; } private set { _itsClassifierCollection = value; } }
        }
}

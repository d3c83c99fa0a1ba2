using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.SweepDeviceBase
{
    /// <summary>
    /// Holds at most one active and one inactive session, plus the map of all sessions.
    /// </summary>
    public class SweepDeviceDataModel : IDataModel
    {
        protected readonly IEventAggregator _eventAggregator;

        private readonly TimeSpanSynchronizer _itsSpanSynchronizer;             // type used for session splitting
        private IList<ISessionInfo> _itsSessionMap;                             // data container to hold all sessions
        /// <summary>
        /// Lock object meant to guard access to the session map.
        /// </summary>
        private readonly object _itsLockObj;                                    // for accessing the sessions in a thread safe way


        private SubscriptionToken _itsDeviceManagerOpenedToken;                 // used to see new device managers being selected
        private SubscriptionToken _itsDeviceSelectedToken;                      // used to see with device from the existing device manager was selected
        private SubscriptionToken _itsDeviceManagerDataReceivedEventToken;      // used to see sweeps coming in from the device

        /// <summary>
        /// Sweeps go to this session; only this class or subclasses may replace it.
        /// </summary>
        private ISessionInfo _itsActiveSession;                                 // session being appended with sweeps at the moment 
        public ISessionInfo ItsActiveSession
        {
            get { return _itsActiveSession; }
            protected set
            {
                _itsActiveSession = value;
            }
        }

        public IDataStore ItsDataStore
        {
            get { return _itsDataStore; }
            set
            {
                _itsDataStore = value;
            }
        }
        /// <summary>
        /// A session that has stopped receiving sweeps and has not yet been stored or discarded.
        /// </summary>
        private ISessionInfo _itsInactiveSession;                           // session waiting to be stored or thrashed
        public ISessionInfo ItsInactiveSession
        {
            get { return _itsInactiveSession; }
            protected set
            {
                _itsInactiveSession = value;
            }
        }
        private IDataStore _itsDataStore;

        public IList<ISessionInfo> ItsSessionMap
        {
            get { return _itsSessionMap; }
            set { _itsSessionMap = value; }
        }
    }
}

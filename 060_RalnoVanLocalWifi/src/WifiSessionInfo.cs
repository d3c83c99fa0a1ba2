/*
 * Describes one WiFi session, identified by an integer key and an optional database name; together
 * these two define equality and the hash code. The other properties are mutable and play no part
 * in equality. The shared Null instance is a NullSessionInfo with key 0 and no database. Its
 * duration is fixed at zero, its live flag at false, and its start time at a value equal to
 * DateTime.MinValue.
 */
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using System;
using System.Collections.Generic;

namespace RalnoVan.Local.Wifi
{
    public class WifiSessionInfo : ISessionInfo
    {
        /// <summary>
        /// Returns an empty "null" session.
        /// </summary>
        public static readonly WifiSessionInfo Null = new NullSessionInfo();

        private readonly string _database;
        private readonly int _key;

        public virtual TimeSpan ItsDuration { get; set; }

        public int ItsKey
        {
            get { return _key; }
        }

        /// <summary>
        /// true if a session is still active
        /// </summary>
        public virtual bool ItsLiveFlag { get; set; }

        public string ItsName { get; set; }

        /// <summary>
        /// No constructor sets this, so it stays null until it is assigned.
        /// </summary>
        public List<Note> ItsNotes { get; set; }

        public virtual DateTime ItsStartTime { get; set; }

        public int ItsSweepCount { get; set; }

        /// <summary>
        /// Leaves key at 0 and database at null, the same identity the Null instance has.
        /// </summary>
        public WifiSessionInfo()
        {
        }

        public WifiSessionInfo(int key, string database)
            : this(key)
        {
            this._database = database;
        }

        public WifiSessionInfo(int key)
        {
            this._key = key;
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Using string.Equals means two null databases compare equal, so two sessions built with
        /// WifiSessionInfo(7) are equal, but neither equals WifiSessionInfo(7, "x").
        /// </summary>
        protected bool Equals(WifiSessionInfo other)
        {
            return string.Equals(this._database, other._database) && this._key == other._key;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Because of this exact type check, the Null instance never equals a plain
            // WifiSessionInfo with key 0 and no database, even though their fields match.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((WifiSessionInfo)obj);
        }

        public override int GetHashCode()
        {
            // Example: with a null database and key 7, this gives (0 * 397) ^ 7 = 7.
            return ((_database != null ? _database.GetHashCode() : 0) * 397) ^ _key;
        }

        internal class NullSessionInfo : WifiSessionInfo
        {
            public NullSessionInfo() { }

            /// <summary>
            /// Only the getter is overridden: the inherited setter still stores a value, but
            /// reading it back through this override always returns zero.
            /// </summary>
            public override TimeSpan ItsDuration
            {
                get { return TimeSpan.Zero; }
            }

            public override bool ItsLiveFlag
            {
                get { return false; }
            }

            public override DateTime ItsStartTime
            {
                get { return new DateTime(1, 1, 1); }
            }
        }
    }
}

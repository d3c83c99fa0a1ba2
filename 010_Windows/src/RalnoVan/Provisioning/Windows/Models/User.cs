/*
 * Carries a user's email, name, token, paid status and Subscription array. Every setter except the
 * one for ItsPaidUserFlag is internal, so only this assembly can fill those values.
 * ItsAuthenticatedFlag always returns true here but is virtual, so a derived type can report
 * otherwise. ItsNotAuthenticatedFlag is a separately stored flag that this class does not keep in
 * step with it.
 */
using System;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Windows.Models {

    /// <summary>
    /// Represents an authenticated user. The existence of this class indicates an authenticated user.
    /// </summary>
    public class User {
        
        private Subscription[] itsSubscriptions;
        private Boolean itsNotAuthenticatedFlag;
        private Boolean itsPaidUserFlag;
        private String itsEmail;
        private String itsFullName;
        private String itsToken;

        public virtual Boolean ItsAuthenticatedFlag => true;

        /// <summary>
        /// The field has no initializer, so it reads null until the internal setter assigns an
        /// array.
        /// </summary>
        [NotNull]
        public Subscription[] ItsSubscriptions
        {
            get { return this.itsSubscriptions; }
            internal set
            {
                // Compares array references, so a new array with the same elements still replaces
                // the field.
                if (this.itsSubscriptions != value)
                {
                    this.itsSubscriptions = value;
                }
            }
        }

        public Boolean ItsNotAuthenticatedFlag
        {
            get { return this.itsNotAuthenticatedFlag; }
            internal set
            {
                if (this.itsNotAuthenticatedFlag != value)
                {
                    this.itsNotAuthenticatedFlag = value;
                }
            }
        }

        /// <summary>
        /// Unlike the other members, this one is virtual and publicly settable, so a derived user
        /// type can supply its own paid status.
        /// </summary>
        public virtual Boolean ItsPaidUserFlag
        {
            get { return this.itsPaidUserFlag; }
            set
            {
                if (this.itsPaidUserFlag != value)
                {
                    this.itsPaidUserFlag = value;
                }
            }
        }

        [CanBeNull]
        public string ItsEmail
        {
            get { return this.itsEmail; }
            internal set
            {
                if (this.itsEmail != value)
                {
                    this.itsEmail = value;
                }
            }
        }

        [CanBeNull]
        public string ItsFullName
        {
            get { return this.itsFullName; }
            internal set
            {
                if (this.itsFullName != value)
                {
                    this.itsFullName = value;
                }
            }
        }

        [CanBeNull]
        public string ItsToken
        {
            get { return this.itsToken; }
            internal set
            {
                if (this.itsToken != value)
                {
                    this.itsToken = value;
                }
            }
        }
    }
}

using System;
using RalnoVan.Provisioning.Windows.Models;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Provisioning.Windows.Services;

namespace RalnoVan.Provisioning.Windows.ViewModels {
    /// <summary>
    /// The BaseAuthViewModel class serves as a base class for view models which
    /// need authentication functionality. This base class provides the basic data 
    /// types which need to be tracked when authentication is being performed. This 
    /// class can operate against completely custom <see cref="User"/> types and 
    /// <see cref="AuthenticationService{T}"/> types.
    /// </summary>
    /// <typeparam name="T">The type of user object to compile</typeparam>
    public class BaseAuthViewModel<T> : NotificationObject where T : User, new() {

        /// <summary>
        /// Readonly and never assigned here, so it stays null unless a derived constructor path
        /// sets it.
        /// </summary>
        private readonly AuthenticationService<T> ItsAuthenticationService;

        private string itsEmail;
        private Boolean itsErrorFlag;
        private Boolean itsVerifyingFlag;

        /// <summary>
        /// Setters only store the value and raise no change notification, so bound views will not
        /// refresh on assignment.
        /// </summary>
        public string ItsEmail
        {
            get { return this.itsEmail; }
            set
            {
                if (this.itsEmail != value)
                {
                    this.itsEmail = value;
                }
            }
        }

        public Boolean ItsErrorFlag
        {
            get { return this.itsErrorFlag; }
            set
            {
                if (this.itsErrorFlag != value)
                {
                    this.itsErrorFlag = value;
                }
            }
        }

        /// <summary>
        /// Holds no link to ItsErrorFlag; callers must clear one when setting the other.
        /// </summary>
        public Boolean ItsVerifyingFlag
        {
            get { return this.itsVerifyingFlag; }
            set
            {
                if (this.itsVerifyingFlag != value)
                {
                    this.itsVerifyingFlag = value;
                }
            }
        }
    }
}

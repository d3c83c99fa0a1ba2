using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace RalnoVan.Infrastructure.ViewModels
{
    /// <summary>
    /// Base for view models and models that tell bindings when a property changes, by name or by a
    /// property expression such as () => ItsTitle.
    /// </summary>
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(ExtractPropertyName(propertyExpression));
        }

        /// <summary>
        /// Called from a property's setter without a name, it raises that property.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// The name other view models of the project call OnPropertyChanged by; the same.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(propertyName);
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(propertyExpression);
        }

        /// <summary>
        /// The name the older view models raise a property by; the same.
        /// </summary>
        protected void FirePropertyChangedEvent(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Stores the value and raises the property only when the value differs.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
                return false;

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        private static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException(nameof(propertyExpression));

            MemberExpression memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null || !(memberExpression.Member is System.Reflection.PropertyInfo))
                throw new ArgumentException("The expression must name a property, as in () => Property.",
                    nameof(propertyExpression));

            return memberExpression.Member.Name;
        }
    }
}

using System.Windows;

namespace RalnoVan.Infrastructure
{
    /// <summary>
    /// Registers a dependency property from its owner and value types, as the 065 graph views
    /// register their ControlSize property (with or without a change callback).
    /// </summary>
    public static class DotNet40BugFixHelper
    {
        /// <summary>
        /// Registers <paramref name="name"/> on <typeparamref name="TOwner"/> with the value type's
        /// default value; <paramref name="changedCallback"/> (if any) runs on every change.
        /// </summary>
        public static DependencyProperty DependencyProperty<TOwner, TValue>(string name, PropertyChangedCallback changedCallback = null)
        {
            return System.Windows.DependencyProperty.Register(
                name,
                typeof(TValue),
                typeof(TOwner),
                new PropertyMetadata(default(TValue), changedCallback));
        }
    }
}

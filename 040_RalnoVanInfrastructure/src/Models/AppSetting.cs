/*
 * Pairs a setting key with its value before and after a change, as a mutable generic value type.
 */
#region


#endregion

namespace RalnoVan.Infrastructure.Models
{
    public struct AppSetting<T>
    {
        public string Key;
        public T NewValue;
        public T OldValue;

        public AppSetting(string key, T oldValue, T newValue)
        {
            Key = key;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}

/*
 * Reads and writes typed default settings, each addressed by a string key.
 */
using System;

namespace RalnoVan.Infrastructure.Interfaces
{
    public interface IAppSettingsAccessor
    {
        T ReadDefaultSetting<T>(String key);

        void WriteDefaultSetting<T>(String key, T value);
    }
}

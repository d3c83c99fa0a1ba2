/*
 * Persists a per-user list of PresetConfig objects through the .NET application settings system,
 * serialized in binary form.
 */
using System.Configuration;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Class that wraps the PresetConfig settings.
    /// </summary>
    public sealed class PresetConfigSettings : ApplicationSettingsBase
    {
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        [SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Binary)]
        public System.Collections.Generic.List<PresetConfig> PresetConfigList
        {
            get
            {
                // The key string must match the property name for ApplicationSettingsBase to
                // resolve this setting.
                return ((System.Collections.Generic.List<PresetConfig>)(this["PresetConfigList"]));
            }
            set
            {
                this["PresetConfigList"] = value;
            }
        }
    }
}

/*
 * Stores a user-scoped list of PresetConfig objects in application settings, serialized in binary
 * form.
 */
using System.Collections.Generic;

namespace Ralnovan.WiSpy
{
    public sealed class PresetConfigSettings : System.Configuration.ApplicationSettingsBase
    {
        [System.Configuration.SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Binary)]
        [System.Configuration.DefaultSettingValue("")]
        [System.Configuration.UserScopedSetting()]
        public List<PresetConfig> PresetConfigList
        {
            get
            {
                // The indexer key must match the property name, since ApplicationSettingsBase
                // looks settings up by that name.
                return ((List<PresetConfig>)(this["PresetConfigList"]));
            }
            set
            {
                this["PresetConfigList"] = value;
            }
        }
    }
}

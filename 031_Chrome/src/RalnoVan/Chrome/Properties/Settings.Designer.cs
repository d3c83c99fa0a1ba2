namespace RalnoVan.Chrome.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 218, 35")]
        public global::System.Drawing.Color AverageLineColor {
            get {
                return ((global::System.Drawing.Color)(this["AverageLineColor"]));
            }
            set {
                this["AverageLineColor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 150, 255")]
        public global::System.Drawing.Color CurrentLineColor {
            get {
                return ((global::System.Drawing.Color)(this["CurrentLineColor"]));
            }
            set {
                this["CurrentLineColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("229, 0, 0")]
        public global::System.Drawing.Color MaxLineColor {
            get {
                return ((global::System.Drawing.Color)(this["MaxLineColor"]));
            }
            set {
                this["MaxLineColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 218, 35")]
        public global::System.Drawing.Color AverageLineColor_Outdoor {
            get {
                return ((global::System.Drawing.Color)(this["AverageLineColor_Outdoor"]));
            }
            set {
                this["AverageLineColor_Outdoor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 150, 255")]
        public global::System.Drawing.Color CurrentLineColor_Outdoor {
            get {
                return ((global::System.Drawing.Color)(this["CurrentLineColor_Outdoor"]));
            }
            set {
                this["CurrentLineColor_Outdoor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("229, 0, 0")]
        public global::System.Drawing.Color MaxLineColor_Outdoor {
            get {
                return ((global::System.Drawing.Color)(this["MaxLineColor_Outdoor"]));
            }
            set {
                this["MaxLineColor_Outdoor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OutdoorColorSchemeFlag {
            get {
                return ((bool)(this["OutdoorColorSchemeFlag"]));
            }
            set {
                this["OutdoorColorSchemeFlag"] = value;
            }
        }
    }
}

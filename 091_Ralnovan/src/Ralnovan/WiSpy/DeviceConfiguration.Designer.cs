namespace Ralnovan.WiSpy {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class DeviceConfiguration : global::System.Configuration.ApplicationSettingsBase {
        
        private static DeviceConfiguration defaultInstance = ((DeviceConfiguration)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DeviceConfiguration())));
        
        public static DeviceConfiguration Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5.16E+09")]
        public float VDBX_StartFreq {
            get {
                return ((float)(this["VDBX_StartFreq"]));
            }
            set {
                this["VDBX_StartFreq"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5.835179E+09")]
        public float VDBX_StopFreq {
            get {
                return ((float)(this["VDBX_StopFreq"]));
            }
            set {
                this["VDBX_StopFreq"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1497070")]
        public float VDBX_StepSize {
            get {
                return ((float)(this["VDBX_StepSize"]));
            }
            set {
                this["VDBX_StepSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public uint VDBX_FilterBandwidth {
            get {
                return ((uint)(this["VDBX_FilterBandwidth"]));
            }
            set {
                this["VDBX_FilterBandwidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2.4E+09")]
        public float V24X_StartFreq {
            get {
                return ((float)(this["V24X_StartFreq"]));
            }
            set {
                this["V24X_StartFreq"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2.495E+09")]
        public float V24X_StopFreq {
            get {
                return ((float)(this["V24X_StopFreq"]));
            }
            set {
                this["V24X_StopFreq"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("373261")]
        public float V24X_StepSize {
            get {
                return ((float)(this["V24X_StepSize"]));
            }
            set {
                this["V24X_StepSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public uint V24X_FilterBandwidth {
            get {
                return ((uint)(this["V24X_FilterBandwidth"]));
            }
            set {
                this["V24X_FilterBandwidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9.02E+08")]
        public float V900X_StartFreq {
            get {
                return ((float)(this["V900X_StartFreq"]));
            }
            set {
                this["V900X_StartFreq"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9.28006E+08")]
        public float V900X_StopFreq {
            get {
                return ((float)(this["V900X_StopFreq"]));
            }
            set {
                this["V900X_StopFreq"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("101807")]
        public float V900X_StepSize {
            get {
                return ((float)(this["V900X_StepSize"]));
            }
            set {
                this["V900X_StepSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public uint V900X_FilterBandwidth {
            get {
                return ((uint)(this["V900X_FilterBandwidth"]));
            }
            set {
                this["V900X_FilterBandwidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2.4E+09")]
        public float V24I_StartFreq {
            get {
                return ((float)(this["V24I_StartFreq"]));
            }
            set {
                this["V24I_StartFreq"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2.495E+09")]
        public float V24I_StopFreq {
            get {
                return ((float)(this["V24I_StopFreq"]));
            }
            set {
                this["V24I_StopFreq"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("372803")]
        public float V24I_StepSize {
            get {
                return ((float)(this["V24I_StepSize"]));
            }
            set {
                this["V24I_StepSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public uint V24I_FilterBandwidth {
            get {
                return ((uint)(this["V24I_FilterBandwidth"]));
            }
            set {
                this["V24I_FilterBandwidth"] = value;
            }
        }
        
        public DeviceConfiguration() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}

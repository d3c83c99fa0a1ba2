namespace RalnoVan.Provisioning.Windows.Properties {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.5.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings ItSelf = (Settings)Synchronized(new Settings());

        public static Settings Default => ItSelf;
    }
}

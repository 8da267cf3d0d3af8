namespace CAD.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Diagnostics;

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)SettingsBase.Synchronized(new Settings()));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [ApplicationScopedSetting, DefaultSettingValue("Data Source=|DataDirectory|\\crcsDB.sdf"), DebuggerNonUserCode, SpecialSetting(SpecialSetting.ConnectionString)]
        public string crcsDBConnectionString
        {
            get
            {
                return (string)this["crcsDBConnectionString"];
            }
        }
    }
}

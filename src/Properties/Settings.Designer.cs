namespace TBackupGUI.Properties
{
    using libjfunx.logging;
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Diagnostics;

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings) SettingsBase.Synchronized(new Settings()));

        [ApplicationScopedSetting, DefaultSettingValue(@"C:\TEMP\TBACKUPBADFILELIST.TXT"), DebuggerNonUserCode]
        public string BadFileList
        {
            get
            {
                return (string) this["BadFileList"];
            }
        }

        [DebuggerNonUserCode, DefaultSettingValue(@"C:\TEMP\TBACKUPBADSCANFILELIST.TXT"), ApplicationScopedSetting]
        public string BadScanList
        {
            get
            {
                return (string) this["BadScanList"];
            }
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [ApplicationScopedSetting, DebuggerNonUserCode, DefaultSettingValue(@"C:\TEMP\TBACKUPGUI.LOG")]
        public string Logfile
        {
            get
            {
                return (string) this["Logfile"];
            }
        }

        [ApplicationScopedSetting, DefaultSettingValue("Debug"), DebuggerNonUserCode]
        public LogEintragTyp Loglevel
        {
            get
            {
                return (LogEintragTyp) this["Loglevel"];
            }
        }

        [DebuggerNonUserCode, ApplicationScopedSetting, DefaultSettingValue(@"C:\TEMP\MISSINGFILELIST.TXT")]
        public string MissingFileList
        {
            get
            {
                return (string) this["MissingFileList"];
            }
        }

        [ApplicationScopedSetting, DefaultSettingValue("2000"), DebuggerNonUserCode]
        public string SleepAfterBytesTimes
        {
            get
            {
                return (string) this["SleepAfterBytesTimes"];
            }
        }
    }
}

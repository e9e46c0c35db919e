namespace ZENMEFEN.WebSetup.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Registry key of the installed application.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ZENMEFENWorkFlows")]
        public string applicationName
        {
            get { return ((string)(this["applicationName"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("گردش کار")]
        public string appllicationPersionName
        {
            get { return ((string)(this["appllicationPersionName"])); }
        }

        /// <summary>Folder beside the executable that holds the web site to install.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WebWorkFlow")]
        public string installApplicationPath
        {
            get { return ((string)(this["installApplicationPath"])); }
        }

        /// <summary>Update contract file in the package's bin folder.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Contract.bin")]
        public string installApplicationBinName
        {
            get { return ((string)(this["installApplicationBinName"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ZENMEFEN.WorkFlows.Web.dll")]
        public string dllName
        {
            get { return ((string)(this["dllName"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("connectionStrings")]
        public string ConnectionCollection
        {
            get { return ((string)(this["ConnectionCollection"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ZENMEFENWorkFlows")]
        public string ConnectionStringOne
        {
            get { return ((string)(this["ConnectionStringOne"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WorkFlows")]
        public string virtualDirectory
        {
            get { return ((string)(this["virtualDirectory"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("با انتخاب دکمه حذف، برنامه گردش کار، Virtual Directory آن در IIS و تنظیمات آن از روی کامپیوتر شما حذف می شود.")]
        public string UninstallNote
        {
            get { return ((string)(this["UninstallNote"])); }
        }
    }
}

namespace LINQtoLDAPDemo_WPF.Properties {
    
    
    // Esta classe permite manipular eventos específicos na classe de configurações:
    //  O evento SettingChanging é gerado antes da mudança de uma configuração.
    //  O evento PropertyChanged é gerado depois da mudança de uma configuração.
    //  O evento SettingsLoaded é gerado depois que valores de configurações são carregados.
    //  O evento SettingsSaving é gerado antes que valores de configurações sejam salvos.
    internal sealed partial class Settings {
        
        /// <summary>
        /// Default is built through this constructor and kept as a synchronized instance.
        /// </summary>
        public Settings() {
        }
    }
}

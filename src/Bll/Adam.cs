using System.Configuration;

namespace BriraFen.LU.Bll
{
    /// <summary>Die Konfiguration der Anwendung, die aktualisiert wird, aus den appSettings.</summary>
    public class Adam
    {
        #region private fields

        private string passwort = Setting("Passwort");
        private readonly ProxyConfiguration proxy = new ProxyConfiguration();

        #endregion private fields

        #region Properties

        /// <summary>Der Name der Anwendung.</summary>
        public string Application { get { return Setting("Application"); } }

        /// <summary>Das Passwort für den Update-Ort; beginnt mit dem konfigurierten Wert.</summary>
        public string Passwort { get { return passwort; } set { passwort = value; } }

        /// <summary>Der Name des Prozesses, der vor dem Update beendet wird.</summary>
        public string Process { get { return Setting("Process"); } }

        /// <summary>Das Programm, das der Link startet.</summary>
        public string ProcessToStart { get { return Setting("ProcessToStart"); } }

        public bool HasProcessToStart { get { return !string.IsNullOrEmpty(ProcessToStart); } }

        public string ApplicationId { get { return Setting("ApplicationId"); } }

        public string PublicKeyToken { get { return Setting("PublicKeyToken"); } }

        public string UpdateUrl { get { return Setting("UpdateUrl"); } }

        public string UpdateLocationUserName { get { return Setting("UpdateLocationUserName"); } }

        /// <summary>Interne Installationen holen ihre Updates aus {UpdateUrl}/intern.</summary>
        public bool IsIntern { get { return bool.Parse(Setting("IsIntern")); } }

        /// <summary>Die gespeicherten Proxyeinstellungen.</summary>
        public ProxyConfiguration Proxy { get { return proxy; } }

        #endregion

        private static string Setting(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}

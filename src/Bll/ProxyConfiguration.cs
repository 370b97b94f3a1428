/*
 * Holds the proxy settings per user through ApplicationSettingsBase: each property casts the base
 * indexer's value for the key that equals its own name, and the DefaultSettingValue attribute
 * supplies the value until the user has one of their own. Adam creates one instance and exposes it
 * as Proxy, so every reader of Adam.Proxy shares that object's values.
 */
using System.Configuration;

namespace BriraFen.LU.Bll
{
    /// <summary>Die Proxyeinstellungen, je Benutzer gespeichert.</summary>
    public class ProxyConfiguration : ApplicationSettingsBase
    {
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ProxyVerwenden
        {
            // The indexer key must match the property name exactly, since the base class looks the
            // setting up by that name and throws at run time for an unknown one.
            get { return (bool)this["ProxyVerwenden"]; }
            set { this["ProxyVerwenden"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AutoDetectProxy
        {
            get { return (bool)this["AutoDetectProxy"]; }
            set { this["AutoDetectProxy"] = value; }
        }

        /// <summary>
        /// Bypassing local addresses and using the default credentials start switched on, while the
        /// two flags above start switched off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ByPassProxyOnLocal
        {
            get { return (bool)this["ByPassProxyOnLocal"]; }
            set { this["ByPassProxyOnLocal"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool UseDefaultCredentials
        {
            get { return (bool)this["UseDefaultCredentials"]; }
            set { this["UseDefaultCredentials"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ProxyAddress
        {
            get { return (string)this["ProxyAddress"]; }
            set { this["ProxyAddress"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ProxyDomain
        {
            get { return (string)this["ProxyDomain"]; }
            set { this["ProxyDomain"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ProxyUserName
        {
            get { return (string)this["ProxyUserName"]; }
            set { this["ProxyUserName"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ProxyPassword
        {
            get { return (string)this["ProxyPassword"]; }
            set { this["ProxyPassword"] = value; }
        }
    }
}

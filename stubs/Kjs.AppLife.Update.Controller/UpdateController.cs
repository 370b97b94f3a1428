// Stand-in: a small working replacement for the update controller library
// Kjs.AppLife.Update.Controller, which no package registry serves. It holds only the members that
// UpdateManager calls and does the HTTP work for real. Nothing here signs or elevates: PublicKeyToken,
// ElevationType and UseHostAssemblyVersion are kept as set.
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Kjs.AppLife.Update.Controller
{
    public enum ApplyUpdateOptions
    {
        ShowUpdateMessage
    }

    public enum UpdateElevationType
    {
        AutoDetect,
        ProcessStart
    }

    public delegate void UpdateStartingEventHandler(object sender, UpdateStartingEventArgs e);

    public class UpdateStartingEventArgs : EventArgs
    {
    }

    /// <summary>Ein Request an den Update-Ort ist fehlgeschlagen; InnerException ist die WebException.</summary>
    public class DownloadException : Exception
    {
        public DownloadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Fragt den Update-Ort nach {UpdateLocation}/{ApplicationId}/version.txt, lädt
    /// {version}.zip und entpackt es in den Ordner der Host-Anwendung.
    /// </summary>
    public class UpdateController : Component
    {
        #region private fields

        private Assembly host;
        private Version version;
        private string package;

        #endregion private fields

        public UpdateController(IContainer container)
        {
            container.Add(this);
        }

        public event UpdateStartingEventHandler UpdateStarting;

        #region Properties

        public string ApplicationId { get; set; }
        public string PublicKeyToken { get; set; }
        public string UpdateLocation { get; set; }
        public string UpdateLocationUserName { get; set; }
        public string UpdateLocationPassword { get; set; }
        public bool UseHostAssemblyVersion { get; set; }
        public UpdateElevationType ElevationType { get; set; }
        public bool AutoDetectProxy { get; set; }
        public bool BypassProxyOnLocal { get; set; }
        public Uri ProxyAddress { get; set; }
        public bool ProxyUseDefaultCredentials { get; set; }
        public string ProxyDomain { get; set; }
        public string ProxyUserName { get; set; }
        public string ProxyPassword { get; set; }

        #endregion

        /// <summary>Liest die neueste Version und vergleicht sie mit der des aufrufenden Host-Assemblies.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckForUpdate()
        {
            host = Assembly.GetCallingAssembly();
            version = new Version(Request(client => client.DownloadString(Url("version.txt"))).Trim());
            return version > host.GetName().Version;
        }

        /// <summary>Lädt das Paket der neuesten Version in eine temporäre Datei; true, wenn es geladen ist.</summary>
        public bool ShowDownloadUpdateDialog(IWin32Window owner)
        {
            package = Path.GetTempFileName();
            Request(client =>
            {
                client.DownloadFile(Url(version + ".zip"), package);
                return package;
            });
            return true;
        }

        /// <summary>Entpackt das geladene Paket in den Ordner der Host-Anwendung.</summary>
        public void ApplyUpdate(ApplyUpdateOptions options)
        {
            if (UpdateStarting != null)
            {
                UpdateStarting(this, new UpdateStartingEventArgs());
            }

            string folder = Path.GetDirectoryName(host.Location);
            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string target = Path.Combine(folder, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (entry.Name.Length > 0)
                    {
                        entry.ExtractToFile(target, true);
                    }
                }
            }
            File.Delete(package);

            if (options == ApplyUpdateOptions.ShowUpdateMessage)
            {
                MessageBox.Show(string.Format("Version {0} wurde installiert.", version), "Update");
            }
        }

        private string Url(string file)
        {
            return string.Format("{0}/{1}/{2}", UpdateLocation.TrimEnd('/'), ApplicationId, file);
        }

        private string Request(Func<WebClient, string> request)
        {
            using (WebClient client = new WebClient())
            {
                client.Credentials = new NetworkCredential(UpdateLocationUserName, UpdateLocationPassword);
                if (ProxyAddress != null)
                {
                    WebProxy proxy = new WebProxy(ProxyAddress, BypassProxyOnLocal);
                    proxy.UseDefaultCredentials = ProxyUseDefaultCredentials;
                    if (!ProxyUseDefaultCredentials)
                    {
                        proxy.Credentials = new NetworkCredential(ProxyUserName, ProxyPassword, ProxyDomain);
                    }
                    client.Proxy = proxy;
                }
                else
                {
                    client.Proxy = AutoDetectProxy ? WebRequest.GetSystemWebProxy() : null;
                }

                try
                {
                    return request(client);
                }
                catch (WebException ex)
                {
                    throw new DownloadException(ex.Message, ex);
                }
            }
        }
    }
}

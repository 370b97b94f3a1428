/*
 * Drives the liveupdate window end to end under xUnit. Each test opens an UpdateManager, changes
 * app settings in the in-memory configuration and reaches private controls by reflection. It then
 * checks texts, message boxes, processes and files. The constructor makes Mono load App.config
 * again so every test starts from the file's values. Update and ClickStartLink go through
 * Messages, which collects and closes every message box while the click runs. Processes from
 * StartProcess are killed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriraFen.LU.Bll;
using BriraFen.LU.UI;
using Kjs.AppLife.Update.Controller;
using Xunit;

namespace BriraFen.LU.Tests
{
    /// <summary>
    /// Die Aufgaben des Liveupdate-Fensters, durch UpdateManager, wie Program es startet. Die
    /// Einstellungen kommen aus App.config; ein Test ändert sie nur im Speicher.
    /// </summary>
    public class UpdateManagerTests : IDisposable
    {
        /// <summary>
        /// Private instance members; Get, Configure, the constructor and ClickStartLink all look
        /// members up with these flags.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// Static because xUnit builds a new instance per test, and the copied sleep binaries must
        /// still get distinct names across tests.
        /// </summary>
        private static int processes;

        /// <summary>
        /// Folder of the assembly holding UpdateManager; Update_AppliesANewerVersion expects the
        /// unpacked neu.txt to land here.
        /// </summary>
        private static readonly string application = Path.GetDirectoryName(typeof(UpdateManager).Assembly.Location);

        /// <summary>
        /// Every process this instance started, so Dispose can end those still running.
        /// </summary>
        private readonly List<Process> started = new List<Process>();

        /// <summary>Mono liest App.config neu, wenn sein Konfigurationssystem keine geladene mehr hat.</summary>
        private static readonly object configurationSystem = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        public UpdateManagerTests()
        {
            // Clearing the private cfg field drops the loaded configuration, and the GetSection
            // call that follows reloads App.config, so values Configure changed in an earlier test
            // do not leak into this one.
            configurationSystem.GetType().GetField("cfg", Private).SetValue(configurationSystem, null);
            ConfigurationManager.GetSection("appSettings");
        }

        public void Dispose()
        {
            // Only live processes are killed, since Kill on one that has exited throws.
            foreach (Process process in started.Where(p => !p.HasExited))
            {
                process.Kill();
            }
        }

        #region Start

        [Fact]
        public void Load_ShowsTheConfigurationAndEndsTheRunningProcess()
        {
            // The copied sleep runs under a name no other process has, so the window can end only
            // this one. Here the name carries .exe; Update_AppliesANewerVersion gives it without,
            // and both are expected to end the process.
            Process running = StartProcess();
            Configure("Process", Name(running) + ".exe");
            Configure("Passwort", "geheim");

            using (UpdateManager form = Open())
            {
                Assert.Equal("Demo-Anwendung", Get<Label>(form, "lbHeader").Text);
                Assert.Equal("Liveupdate - Demo-Anwendung", form.Text);
                Assert.Equal("geheim", Get<TextBox>(form, "tbPasswort").Text);
                Assert.Contains("Passwort", Get<RichTextBox>(form, "tbHowTo").Text);
                Assert.True(Get<LinkLabel>(form, "lnkProcessStart").Visible);
                Assert.Equal("Demo-Anwendung starten...", Get<LinkLabel>(form, "lnkProcessStart").Text);
                // WaitForExit returns false if the process is still alive after 5000 ms.
                Assert.True(running.WaitForExit(5000));
            }
        }

        [Fact]
        public void Load_HidesTheStartLinkWithoutAProcessToStart()
        {
            Configure("ProcessToStart", "");

            using (UpdateManager form = Open())
            {
                Assert.False(Get<LinkLabel>(form, "lnkProcessStart").Visible);
            }
        }

        #endregion

        #region Update

        [Fact]
        public void Update_AppliesANewerVersion()
        {
            // Deleting first ensures the text read later can only come from this update.
            string landed = Path.Combine(application, "neu.txt");
            File.Delete(landed);
            using (UpdateLocation location = new UpdateLocation())
            using (UpdateManager form = Open())
            {
                location.Publish("/demo/version.txt", "2.0.0.0");
                location.PublishPackage("/demo/2.0.0.0.zip", "neu.txt", "Version 2");
                Configure("UpdateUrl", location.Url);
                Process running = StartProcess();
                Configure("Process", Name(running));

                // Exactly one message box is expected, and it must name the new version.
                List<string> messages = Update(form, "geheim");

                Assert.True(running.WaitForExit(5000));
                Assert.Equal("Version 2", File.ReadAllText(landed));
                Assert.Contains("2.0.0.0", Assert.Single(messages));
            }
            File.Delete(landed);
        }

        [Theory]
        [InlineData("demo", "geheim", false, "Hinweis: Sie arbeiten bereits mit\r\nder neuesten Version.")]
        [InlineData("nurintern", "geheim", true, "Hinweis: Sie arbeiten bereits mit\r\nder neuesten Version.")]
        [InlineData("demo", " falsch ", false, "Update nicht möglich: Das angegebene Passwort ist falsch\r\nund/oder abgelaufen!")]
        [InlineData("proxy", "geheim", false, "Hinweis: Fehler bei Proxyauthentifizierung")]
        [InlineData("unbekannt", "geheim", false, "Fehler: Fehler beim Update:\r\n")]
        [InlineData("ohnepaket", "geheim", false, "Download-Fehler: Fehler beim Download des Updates.")]
        [InlineData("defekt", "geheim", false, "Update-Fehler: Fehler bei Anwendung des Updates.")]
        public void Update_ReportsWhatTheLocationAnswers(string applicationId, string passwort, bool intern, string expected)
        {
            using (UpdateLocation location = new UpdateLocation())
            using (UpdateManager form = Open())
            {
                location.Publish("/demo/version.txt", "1.0.0.0");
                location.Publish("/intern/nurintern/version.txt", "1.0.0.0");
                location.Publish("/ohnepaket/version.txt", "2.0.0.0");
                location.Publish("/defekt/version.txt", "2.0.0.0");
                location.Publish("/defekt/2.0.0.0.zip", "kein Paket");
                Configure("UpdateUrl", location.Url);
                Configure("ApplicationId", applicationId);
                Configure("IsIntern", intern.ToString());

                // StartsWith, because messages may go on past the expected part, as the "Fehler
                // beim Update:" row does.
                Assert.StartsWith(expected, Assert.Single(Update(form, passwort)));
                // The last path the location served starts with /intern/ exactly when IsIntern is
                // true.
                Assert.Equal(intern, location.Requested.Last().StartsWith("/intern/"));
            }
        }

        #endregion

        #region Proxy

        [Fact]
        public void ProxyTab_EnablesTheGroupsItsBoxesStandFor()
        {
            using (UpdateManager form = Open())
            {
                ProxyControl proxy = SelectProxyTab(form);
                CheckBox proxyVerwenden = Get<CheckBox>(proxy, "cbProxyVerwenden");
                CheckBox standardBenutzer = Get<CheckBox>(proxy, "cbUseDefaultCredentials");

                // With both boxes on, address and settings are enabled and credentials are not.
                // Clearing default credentials enables credentials. Clearing the proxy box
                // disables all three even though default credentials is off.
                proxyVerwenden.Checked = true;
                standardBenutzer.Checked = true;
                Assert.True(Get<GroupBox>(proxy, "grpAdresse").Enabled);
                Assert.True(Get<GroupBox>(proxy, "grpProxySettings").Enabled);
                Assert.False(Get<GroupBox>(proxy, "grpCredentials").Enabled);

                standardBenutzer.Checked = false;
                Assert.True(Get<GroupBox>(proxy, "grpCredentials").Enabled);

                proxyVerwenden.Checked = false;
                Assert.False(Get<GroupBox>(proxy, "grpAdresse").Enabled);
                Assert.False(Get<GroupBox>(proxy, "grpProxySettings").Enabled);
                Assert.False(Get<GroupBox>(proxy, "grpCredentials").Enabled);
            }
        }

        [Fact]
        public void ProxyTab_SavesTheSettingsAndTheNextCheckUsesThem()
        {
            // pb_save stores the proxy settings outside App.config, so the finally block turns the
            // proxy off again for later tests.
            try
            {
                using (UpdateManager form = Open())
                {
                    ProxyControl proxy = SelectProxyTab(form);
                    Get<CheckBox>(proxy, "cbProxyVerwenden").Checked = true;
                    Get<CheckBox>(proxy, "cbByPassOnLocal").Checked = true;
                    Get<CheckBox>(proxy, "cbUseDefaultCredentials").Checked = false;
                    Get<TextBox>(proxy, "tbProxyAdresse").Text = "http://proxy.test:3128";
                    Get<TextBox>(proxy, "tbProxyDomain").Text = "FIRMA";
                    Get<TextBox>(proxy, "tbUsername").Text = "proxyuser";
                    Get<TextBox>(proxy, "tbPassword").Text = "proxygeheim";
                    Get<Button>(proxy, "pb_save").PerformClick();

                    // A fresh instance reads what pb_save stored, not the control's state.
                    ProxyConfiguration saved = new ProxyConfiguration();
                    Assert.True(saved.ProxyVerwenden);
                    Assert.False(saved.UseDefaultCredentials);
                    Assert.Equal("http://proxy.test:3128", saved.ProxyAddress);
                    Assert.Equal("proxygeheim", saved.ProxyPassword);

                    // The returned messages are ignored; only the controller's proxy properties
                    // after the click are checked.
                    Update(form, "geheim");

                    UpdateController controller = Get<UpdateController>(form, "updateController");
                    Assert.Equal(new Uri("http://proxy.test:3128"), controller.ProxyAddress);
                    Assert.True(controller.BypassProxyOnLocal);
                    Assert.False(controller.ProxyUseDefaultCredentials);
                    Assert.Equal("FIRMA", controller.ProxyDomain);
                    Assert.Equal("proxyuser", controller.ProxyUserName);
                    Assert.Equal("proxygeheim", controller.ProxyPassword);
                }
            }
            finally
            {
                ProxyConfiguration saved = new ProxyConfiguration();
                saved.Reset();
                // Mono schreibt nach Reset nur geänderte Werte zurück.
                saved.ProxyVerwenden = false;
                saved.Save();
            }
        }

        [Fact]
        public void Update_ReportsAnInvalidProxyAddressAndStaysOpen()
        {
            using (UpdateManager form = Open())
            {
                // Sets the proxy straight on the private adam field, bypassing the tab. An empty
                // address with the proxy on must give one error and leave the window open.
                Get<Adam>(form, "adam").Proxy.ProxyVerwenden = true;
                Get<Adam>(form, "adam").Proxy.ProxyAddress = "";

                Assert.StartsWith("Fehler: Die Proxy-Adresse ist ungültig:", Assert.Single(Update(form, "geheim")));
                Assert.False(form.IsDisposed);
            }
        }

        #endregion

        #region Start link and Ende

        [Fact]
        public void StartLink_StartsTheProgramAndClosesTheWindow()
        {
            // A GUID keeps the marker unique; the script only creates it, so its existence proves
            // the program ran.
            string marker = Path.Combine(Path.GetTempPath(), "lu-gestartet-" + Guid.NewGuid());
            string program = marker + ".sh";
            File.WriteAllText(program, "#!/bin/sh\ntouch '" + marker + "'\n");
            // The script must be executable before the link starts it, so chmod is awaited.
            Process.Start("chmod", "+x " + program).WaitForExit();
            Configure("ProcessToStart", program);

            UpdateManager form = Open();
            // A successful start shows no message box, and the window is expected to close and
            // dispose itself.
            Assert.Empty(ClickStartLink(form));

            Assert.True(form.IsDisposed);
            // The script runs on its own, so the marker is polled for up to 5000 ms.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(marker), 5000));
            File.Delete(marker);
            File.Delete(program);
        }

        [Fact]
        public void StartLink_ReportsAProgramThatCannotStartAndStaysOpen()
        {
            Configure("ProcessToStart", "/nicht/vorhanden/DemoApp");

            using (UpdateManager form = Open())
            {
                Assert.StartsWith("Fehler: Fehler beim Starten von Prozess\r\n/nicht/vorhanden/DemoApp", Assert.Single(ClickStartLink(form)));
                Assert.False(form.IsDisposed);
            }
        }

        [Fact]
        public void Ende_ClosesTheWindow()
        {
            UpdateManager form = Open();

            // No using block: the button alone must dispose the form, which the next line checks.
            Get<Button>(form, "pb_exit").PerformClick();

            Assert.True(form.IsDisposed);
        }

        #endregion

        #region Helpers

        /// <summary>Öffnet das Fenster, wie Program es tut, nach den Einstellungen aus App.config.</summary>
        private static UpdateManager Open()
        {
            // Show rather than ShowDialog, so Load runs and control returns to the test without a
            // modal loop.
            UpdateManager form = new UpdateManager();
            form.Show();
            return form;
        }

        /// <summary>Ändert eine Einstellung aus App.config im Speicher.</summary>
        private static void Configure(string key, string value)
        {
            // The cfg field holds the configuration the constructor reloaded. The Settings indexer
            // gives null for a key App.config lacks, so an unknown key throws here.
            Configuration config = (Configuration)configurationSystem.GetType().GetField("cfg", Private).GetValue(configurationSystem);
            config.AppSettings.Settings[key].Value = value;
        }

        private static T Get<T>(object owner, string field)
        {
            // GetField searches only the owner's runtime type for the private field, so private
            // fields of base classes are not found; a wrong T throws on the cast.
            return (T)owner.GetType().GetField(field, Private).GetValue(owner);
        }

        /// <summary>Startet eine Kopie von sleep unter einem Namen, den nur dieser Test trägt.</summary>
        private Process StartProcess()
        {
            // Process id plus counter, e.g. process 4711 on its third call gives lu4711x3, unique
            // within the run.
            string path = Path.Combine(Path.GetTempPath(), string.Format("lu{0}x{1}", Process.GetCurrentProcess().Id, ++processes));
            // Overwrite in case a file of that name is left from before.
            File.Copy("/bin/sleep", path, true);
            // Sleeps 60 seconds, long enough to outlast any check here.
            Process process = Process.Start(path, "60");
            started.Add(process);
            return process;
        }

        private static string Name(Process process)
        {
            // StartInfo.FileName is the full temp path; only the file name is wanted for the
            // Process setting.
            return Path.GetFileName(process.StartInfo.FileName);
        }

        private static ProxyControl SelectProxyTab(UpdateManager form)
        {
            // The proxy tab is selected first, as a user would, before its control is read.
            Get<TabControl>(form, "tc").SelectedTab = Get<TabPage>(form, "tabProxy");
            return Get<ProxyControl>(form, "ProxyControl");
        }

        /// <summary>Gibt auf der Registerkarte "Applikation" das Passwort ein und klickt auf "Update".</summary>
        private static List<string> Update(UpdateManager form, string passwort)
        {
            // Switches to the application tab before typing, matching what a user does.
            Get<TabControl>(form, "tc").SelectedTab = Get<TabPage>(form, "tabApp");
            Get<TextBox>(form, "tbPasswort").Text = passwort;
            return Messages(() => Get<Button>(form, "pb_update").PerformClick());
        }

        private static List<string> ClickStartLink(UpdateManager form)
        {
            LinkLabel link = Get<LinkLabel>(form, "lnkProcessStart");
            // OnLinkClicked is protected; invoking it with the first link raises LinkClicked as a
            // real click would.
            MethodInfo click = typeof(LinkLabel).GetMethod("OnLinkClicked", Private);
            return Messages(() => click.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) }));
        }

        /// <summary>Führt die Aktion aus und schließt jede Meldung, die sie zeigt: "Titel: Text".</summary>
        private static List<string> Messages(Action action)
        {
            List<string> messages = new List<string>();
            // A Forms timer ticks on the UI thread. While the action blocks inside a modal message
            // box, that box's message loop keeps pumping, so ticks still fire every 100 ms.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Message boxes are found by the class name MessageBoxForm. ToList copies them
                    // first, since closing one changes OpenForms during the loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // The caption and the private msgbox_text field are joined as "Title:
                        // Text", the format the tests compare against.
                        messages.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", Private).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                // The action runs synchronously. When it returns, the using block disposes the
                // timer, so no tick fires after the list is handed back.
                action();
            }
            return messages;
        }

        #endregion
    }
}

/*
 * A dialog that lets the user enter a password, then check for, download and apply an update for
 * the application described by an Adam object, through the update controller. On load it creates
 * that Adam, shares it with the proxy tab, fills the header, password and help text from it, and
 * kills running copies of the target process. The Update button stores the trimmed password in
 * Adam, then OnCheckUpdate configures the controller from Adam and runs check, download dialog and
 * apply in that order, turning each failure into a message box. UpdateStarting kills the target
 * process again just before the update runs, and the link starts the configured program and closes
 * the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Kjs.AppLife.Update.Controller;
using BriraFen.LU.Bll;
using BriraFen.LU.UI;
using System.Security;
using System.Security.Principal;
using System.Data.OleDb;
using System.Net;
using BriraFen.LU.Res;
using System.Diagnostics;

namespace BriraFen.LU
{
    public class UpdateManager : Form
    {
        #region Members

        /// <summary>
        /// Created in UpdateManager_Load and read through the Adam property; until Load has run it
        /// is null.
        /// </summary>
        Adam adam;

        private TabControl tc;
        private TabPage tabApp;
        private TabPage tabProxy;
        private ProxyControl ProxyControl;
        private ImageList imageList;
        private IContainer components;
        private Label lbHeader;
        private Panel PanelHeader;
        private Button pb_exit;
        private TextBox tbPasswort;
        private Label label1;
        private Button pb_update;
        private RichTextBox tbHowTo;
        private Label lbDebug;
        private LinkLabel lnkProcessStart;
        /// <summary>
        /// Created in InitializeComponent inside the components container; Dispose releases it and
        /// sets it to null.
        /// </summary>
        private Kjs.AppLife.Update.Controller.UpdateController updateController;

        #endregion

        #region ctor

        public UpdateManager()
        {
            InitializeComponent();
        }

        #endregion


        #region EventHandlers

        void UpdateManager_Load(object sender, EventArgs e)
        {
            // Attached once per Load, so the kill in UpdateController_UpdateStarting runs each
            // time the controller starts an update.
            UpdateController.UpdateStarting += new UpdateStartingEventHandler(UpdateController_UpdateStarting);

            adam = new Adam();

            // The proxy tab gets the same instance, so ConfigureUpdateController reads Adam.Proxy
            // from the object that control was given.
            ProxyControl.Adam = Adam;

            lbHeader.Text = Adam.Application;
            tbPasswort.Text = Adam.Passwort;
            tbHowTo.Rtf = Resources.HowTo;

            this.Text = string.Format("Liveupdate - {0}", Adam.Application);

            lnkProcessStart.Visible = Adam.HasProcessToStart;
            lnkProcessStart.Text = string.Format("{0} starten...", Adam.Application);

            // GetProcessesByName matches names without extension; if Adam.Process is "App.exe"
            // this finds nothing, and the retry with ".exe" removed searches for "App". Replace
            // drops ".exe" wherever it occurs in the name, not only at the end.
            Process[] p = Process.GetProcessesByName(Adam.Process);

            if (p.Length == 0)
            {
                p = Process.GetProcessesByName(Adam.Process.Replace(".exe", ""));
            }

            foreach (Process pp in p)
            {
                // Running copies are killed without asking, so they cannot hold files the update
                // replaces. One that has exited meanwhile or may not be ended is passed over.
                try
                {
                    pp.Kill();
                }
                catch (InvalidOperationException)
                {
                }
                catch (Win32Exception)
                {
                }
            }
        }

        /// <summary>
        /// Repeats the kill from Load right before the update is applied, catching copies started
        /// after the dialog opened.
        /// </summary>
        void UpdateController_UpdateStarting(object sender, UpdateStartingEventArgs e)
        {
            // Process killen, wenn ggf. noch läuft.
            Process[] p = Process.GetProcessesByName(Adam.Process);

            if (p.Length == 0)
            {
                p = Process.GetProcessesByName(Adam.Process.Replace(".exe", ""));
            }

            foreach (Process pp in p)            
            {
                try
                {
                    pp.Kill();
                }
                catch (InvalidOperationException)
                {
                }
                catch (Win32Exception)
                {
                }
            }
        }
        #endregion

        #region Private members

        #region Properties


        /// <summary>Holt den Adam.</summary>
        /// <value>Der Adam.</value>
        Adam Adam
        {
            get { return adam; }
        }


        /// <summary>
        /// Returns null once Dispose has run.
        /// </summary>
        UpdateController UpdateController
        {
            get { return updateController; }
        }

        /// <summary>
        /// Gets the public key token.
        /// </summary>
        /// <value>The public key token.</value>
        private string PublicKeyToken
        {
            get { return Adam.PublicKeyToken; }
        }

        private string UpdateLocationUserName
        {
            get { return Adam.UpdateLocationUserName; }
        }


        #endregion

        /// <summary>Handles the Click event of the pb_update control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void pb_update_Click(object sender, EventArgs e)
        {
            // Trimmed so leading or trailing spaces typed into the box are not sent as part of the
            // credential.
            Adam.Passwort = tbPasswort.Text.Trim();


            OnCheckUpdate();

        }


        /// <summary>
        /// Each call rebuilds the controller settings from Adam, so changes made on the proxy tab
        /// or to the password apply to the next check.
        /// </summary>
        public void OnCheckUpdate()
        {
            try
            {
                // A UriFormatException can only come from parsing the proxy address; returning
                // here means no network call is made with a half-set configuration.
                ConfigureUpdateController();
            }
            catch (UriFormatException ex)
            {
                MessageBox.Show(this, string.Format("Die Proxy-Adresse ist ungültig:\r\n{0}", ex.Message), "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // Set here rather than in ConfigureUpdateController, from the value
                // pb_update_Click just stored.
                UpdateController.UpdateLocationPassword = Adam.Passwort;

                // Check for update
                if (UpdateController.CheckForUpdate())
                {
                    // Display download dialog
                    try
                    {
                        // A failure or a cancelled download returns at once, so ApplyUpdate only
                        // runs after a completed download.
                        if (!UpdateController.ShowDownloadUpdateDialog(this))
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this,
                                       string.Format("Fehler beim Download des Updates.\n\n{0}.", ex.Message),
                                       "Download-Fehler",
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Error);
                        // Fehler bei Download. Nix tracen.
                        return;
                    }
                    // Display update dialog
                    try
                    {
                        // und updaten....
                        UpdateController.ApplyUpdate(ApplyUpdateOptions.ShowUpdateMessage);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, string.Format("Fehler bei Anwendung des Updates.\r\nFehler: {0}.",ex.Message),
                            "Update-Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // Keine neue Version vorhanden.
                    MessageBox.Show(this, "Sie arbeiten bereits mit\r\nder neuesten Version.", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (DownloadException f)
            {
                // Reached for a DownloadException from CheckForUpdate, since download-dialog
                // errors are caught by the inner handler. The HTTP status is read from the message
                // text, for example "(401)" as in "The remote server returned an error: (401)
                // Unauthorized.", giving a password message for 401, a proxy message for 407 and
                // the general error otherwise.
                WebException iex = f.InnerException as WebException;

                if (iex != null)
                {
                    if (iex.Message.Contains("(401)"))                    
                    {
                        MessageBox.Show(this, "Das angegebene Passwort ist falsch\r\nund/oder abgelaufen!", "Update nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (iex.Message.Contains("(407)"))
                    {
                        MessageBox.Show(this, "Fehler bei Proxyauthentifizierung", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);                        
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format("Fehler beim Update:\r\n{0}", f.Message), "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);                     
                    }
                }
                else
                {
                    MessageBox.Show(this, string.Format("Fehler beim Update:\r\n{0}", f.Message), "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);                    
                }
            }
        }

        /// <summary>
        /// Configures the update controller.
        /// </summary>
        private void ConfigureUpdateController()
        {
            // UpdateLocation is reassigned from Adam.UpdateUrl on every call, so the "/intern"
            // suffix below is added once, not again per click: "base/updates" becomes
            // "base/updates/intern".
            UpdateController.ApplicationId = Adam.ApplicationId;            
            // Default for the no-proxy case; when a proxy is enabled it is replaced by the proxy
            // setting.
            UpdateController.BypassProxyOnLocal = true;
            UpdateController.PublicKeyToken = Adam.PublicKeyToken;
			UpdateController.UpdateLocation=Adam.UpdateUrl;
            UpdateController.UpdateLocationUserName = UpdateLocationUserName;
            UpdateController.UseHostAssemblyVersion = true;

            // Internal installs start elevation through a process start; all others let the
            // controller detect whether elevation is needed.
            UpdateController.ElevationType = (Adam.IsIntern) ? UpdateElevationType.ProcessStart : UpdateElevationType.AutoDetect;           

            if (Adam.IsIntern)
                UpdateController.UpdateLocation = UpdateController.UpdateLocation + "/" + "intern";

            if (Adam.Proxy.ProxyVerwenden)
            {
                UpdateController.ProxyUseDefaultCredentials = Adam.Proxy.UseDefaultCredentials;
                UpdateController.AutoDetectProxy = Adam.Proxy.AutoDetectProxy;
                UpdateController.BypassProxyOnLocal = Adam.Proxy.ByPassProxyOnLocal;
                // A malformed address throws UriFormatException here, which OnCheckUpdate reports
                // as an invalid proxy address.
                UpdateController.ProxyAddress = new Uri(Adam.Proxy.ProxyAddress);
                UpdateController.ProxyDomain = Adam.Proxy.ProxyDomain;
                UpdateController.ProxyUserName = Adam.Proxy.ProxyUserName;
                UpdateController.ProxyPassword = Adam.Proxy.ProxyPassword;
			}            
            else
            {
                // Clears the address and auto-detection that an earlier check with the proxy set.
                UpdateController.ProxyAddress = null;
                UpdateController.AutoDetectProxy = false;
            }
        }

        private void ProxyControl_Load(object sender, EventArgs e)
        {

        }

        private void pb_exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The dialog closes only after Process.Start returns; if starting fails, the error is
        /// shown and the dialog stays open.
        /// </summary>
        private void lnkProcessStart_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ProcessStartInfo startInfo = null;
            try            
            {
                startInfo = new ProcessStartInfo();
                startInfo.FileName = Adam.ProcessToStart;
                // With shell execute, ProcessToStart may name any file the shell can open, not
                // only an executable.
                startInfo.UseShellExecute = true;

                Process.Start(startInfo);
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this,
                                 string.Format("Fehler beim Starten von Prozess\r\n{0}, {1}.",Adam.ProcessToStart, ex.Message),
                                 "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);       
            }
        }
        #endregion

        /// <summary>
        /// The controller is disposed whatever the disposing flag is, and set to null so a second
        /// Dispose call skips it; the container and base form follow.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (updateController != null)
            {
                updateController.Dispose();
                updateController = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        /// <summary>
        /// Builds the two tabs (application with password, update button and help text; proxy with
        /// the ProxyControl), the header panel, the exit button and the start link, registers the
        /// controller in the components container, and hooks the Load, click and link handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateManager));
            this.tc = new System.Windows.Forms.TabControl();
            this.tabApp = new System.Windows.Forms.TabPage();
            this.tbHowTo = new System.Windows.Forms.RichTextBox();
            this.pb_update = new System.Windows.Forms.Button();
            this.tbPasswort = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabProxy = new System.Windows.Forms.TabPage();
            this.ProxyControl = new BriraFen.LU.UI.ProxyControl();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.lbHeader = new System.Windows.Forms.Label();
            this.PanelHeader = new System.Windows.Forms.Panel();
            this.pb_exit = new System.Windows.Forms.Button();
            this.lbDebug = new System.Windows.Forms.Label();
            this.lnkProcessStart = new System.Windows.Forms.LinkLabel();
            this.updateController = new Kjs.AppLife.Update.Controller.UpdateController(this.components);
            this.tc.SuspendLayout();
            this.tabApp.SuspendLayout();
            this.tabProxy.SuspendLayout();
            this.PanelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // tc
            // 
            this.tc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tc.Controls.Add(this.tabApp);
            this.tc.Controls.Add(this.tabProxy);
            this.tc.ImageList = this.imageList;
            this.tc.Location = new System.Drawing.Point(3, 41);
            this.tc.Name = "tc";
            this.tc.SelectedIndex = 0;
            this.tc.Size = new System.Drawing.Size(479, 384);
            this.tc.TabIndex = 0;
            // 
            // tabApp
            // 
            this.tabApp.Controls.Add(this.tbHowTo);
            this.tabApp.Controls.Add(this.pb_update);
            this.tabApp.Controls.Add(this.tbPasswort);
            this.tabApp.Controls.Add(this.label1);
            this.tabApp.ImageIndex = 0;
            this.tabApp.Location = new System.Drawing.Point(4, 23);
            this.tabApp.Name = "tabApp";
            this.tabApp.Padding = new System.Windows.Forms.Padding(3);
            this.tabApp.Size = new System.Drawing.Size(471, 357);
            this.tabApp.TabIndex = 0;
            this.tabApp.Text = "Applikation";
            this.tabApp.ToolTipText = "Applikation";
            this.tabApp.UseVisualStyleBackColor = true;
            // 
            // tbHowTo
            // 
            this.tbHowTo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbHowTo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbHowTo.Location = new System.Drawing.Point(6, 54);
            this.tbHowTo.Name = "tbHowTo";
            this.tbHowTo.ReadOnly = true;
            this.tbHowTo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Horizontal;
            this.tbHowTo.Size = new System.Drawing.Size(459, 300);
            this.tbHowTo.TabIndex = 4;
            this.tbHowTo.Text = "";
            // 
            // pb_update
            // 
            this.pb_update.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pb_update.Image = ((System.Drawing.Image)(resources.GetObject("pb_update.Image")));
            this.pb_update.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pb_update.Location = new System.Drawing.Point(383, 16);
            this.pb_update.Name = "pb_update";
            this.pb_update.Size = new System.Drawing.Size(75, 23);
            this.pb_update.TabIndex = 2;
            this.pb_update.Text = "Update";
            this.pb_update.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pb_update.UseVisualStyleBackColor = true;
            this.pb_update.Click += new System.EventHandler(this.pb_update_Click);
            // 
            // tbPasswort
            // 
            this.tbPasswort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbPasswort.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbPasswort.Location = new System.Drawing.Point(106, 15);
            this.tbPasswort.Name = "tbPasswort";
            this.tbPasswort.Size = new System.Drawing.Size(256, 26);
            this.tbPasswort.TabIndex = 1;
            this.tbPasswort.UseSystemPasswordChar = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(4, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Passwort";
            // 
            // tabProxy
            // 
            this.tabProxy.Controls.Add(this.ProxyControl);
            this.tabProxy.ImageIndex = 1;
            this.tabProxy.Location = new System.Drawing.Point(4, 23);
            this.tabProxy.Name = "tabProxy";
            this.tabProxy.Padding = new System.Windows.Forms.Padding(3);
            this.tabProxy.Size = new System.Drawing.Size(471, 357);
            this.tabProxy.TabIndex = 1;
            this.tabProxy.Text = "Proxy";
            this.tabProxy.ToolTipText = "Proxyeinstellungen";
            this.tabProxy.UseVisualStyleBackColor = true;
            // 
            // ProxyControl
            // 
            this.ProxyControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProxyControl.Location = new System.Drawing.Point(3, 3);
            this.ProxyControl.Name = "ProxyControl";
            this.ProxyControl.Size = new System.Drawing.Size(465, 351);
            this.ProxyControl.TabIndex = 0;
            this.ProxyControl.Load += new System.EventHandler(this.ProxyControl_Load);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "app-16x16.png");
            this.imageList.Images.SetKeyName(1, "proxy-16x16.png");
            // 
            // lbHeader
            // 
            this.lbHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbHeader.Location = new System.Drawing.Point(0, 0);
            this.lbHeader.Name = "lbHeader";
            this.lbHeader.Size = new System.Drawing.Size(484, 38);
            this.lbHeader.TabIndex = 1;
            this.lbHeader.Text = "[ yes, it\'s me ]";
            this.lbHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PanelHeader
            // 
            this.PanelHeader.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.PanelHeader.Controls.Add(this.lbHeader);
            this.PanelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelHeader.Location = new System.Drawing.Point(0, 0);
            this.PanelHeader.Name = "PanelHeader";
            this.PanelHeader.Size = new System.Drawing.Size(484, 38);
            this.PanelHeader.TabIndex = 2;
            // 
            // pb_exit
            // 
            this.pb_exit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pb_exit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pb_exit.Location = new System.Drawing.Point(399, 429);
            this.pb_exit.Name = "pb_exit";
            this.pb_exit.Size = new System.Drawing.Size(75, 23);
            this.pb_exit.TabIndex = 3;
            this.pb_exit.Text = "&Ende";
            this.pb_exit.UseVisualStyleBackColor = true;
            this.pb_exit.Click += new System.EventHandler(this.pb_exit_Click);
            // 
            // lbDebug
            // 
            this.lbDebug.AutoSize = true;
            this.lbDebug.Location = new System.Drawing.Point(7, 434);
            this.lbDebug.Name = "lbDebug";
            this.lbDebug.Size = new System.Drawing.Size(0, 13);
            this.lbDebug.TabIndex = 4;
            // 
            // lnkProcessStart
            // 
            this.lnkProcessStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkProcessStart.Location = new System.Drawing.Point(4, 429);
            this.lnkProcessStart.Name = "lnkProcessStart";
            this.lnkProcessStart.Size = new System.Drawing.Size(377, 23);
            this.lnkProcessStart.TabIndex = 5;
            this.lnkProcessStart.TabStop = true;
            this.lnkProcessStart.Text = "StartProcess";
            this.lnkProcessStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkProcessStart.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkProcessStart_LinkClicked);
            // 
            // updateController
            // 
            this.updateController.BypassProxyOnLocal = true;
            // 
            // UpdateManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 459);
            this.Controls.Add(this.lnkProcessStart);
            this.Controls.Add(this.lbDebug);
            this.Controls.Add(this.pb_exit);
            this.Controls.Add(this.PanelHeader);
            this.Controls.Add(this.tc);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "UpdateManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Liveupdate";
            this.Load += new System.EventHandler(this.UpdateManager_Load);
            this.tc.ResumeLayout(false);
            this.tabApp.ResumeLayout(false);
            this.tabApp.PerformLayout();
            this.tabProxy.ResumeLayout(false);
            this.PanelHeader.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}

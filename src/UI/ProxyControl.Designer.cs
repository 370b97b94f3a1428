namespace BriraFen.LU.UI
{
    partial class ProxyControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbProxyDomain = new System.Windows.Forms.TextBox();
            this.lblProxyDomain = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.grpProxyVerwenden = new System.Windows.Forms.GroupBox();
            this.cbAutoDetectProxy = new System.Windows.Forms.CheckBox();
            this.cbByPassOnLocal = new System.Windows.Forms.CheckBox();
            this.cbProxyVerwenden = new System.Windows.Forms.CheckBox();
            this.cbUseDefaultCredentials = new System.Windows.Forms.CheckBox();
            this.grpProxySettings = new System.Windows.Forms.GroupBox();
            this.grpAdresse = new System.Windows.Forms.GroupBox();
            this.lblProxyAdresse = new System.Windows.Forms.Label();
            this.tbProxyAdresse = new System.Windows.Forms.TextBox();
            this.grpCredentials = new System.Windows.Forms.GroupBox();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblProxyUserName = new System.Windows.Forms.Label();
            this.pb_save = new System.Windows.Forms.Button();
            this.grpProxyVerwenden.SuspendLayout();
            this.grpProxySettings.SuspendLayout();
            this.grpAdresse.SuspendLayout();
            this.grpCredentials.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbProxyDomain
            // 
            this.tbProxyDomain.Location = new System.Drawing.Point(85, 26);
            this.tbProxyDomain.Name = "tbProxyDomain";
            this.tbProxyDomain.Size = new System.Drawing.Size(201, 20);
            this.tbProxyDomain.TabIndex = 7;
            // 
            // lblProxyDomain
            // 
            this.lblProxyDomain.AutoSize = true;
            this.lblProxyDomain.Location = new System.Drawing.Point(6, 28);
            this.lblProxyDomain.Name = "lblProxyDomain";
            this.lblProxyDomain.Size = new System.Drawing.Size(76, 13);
            this.lblProxyDomain.TabIndex = 6;
            this.lblProxyDomain.Text = "Proxy-Domäne";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(85, 77);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(201, 20);
            this.tbPassword.TabIndex = 5;
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // grpProxyVerwenden
            // 
            this.grpProxyVerwenden.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpProxyVerwenden.Controls.Add(this.cbAutoDetectProxy);
            this.grpProxyVerwenden.Controls.Add(this.cbByPassOnLocal);
            this.grpProxyVerwenden.Controls.Add(this.cbProxyVerwenden);
            this.grpProxyVerwenden.Location = new System.Drawing.Point(3, 3);
            this.grpProxyVerwenden.Name = "grpProxyVerwenden";
            this.grpProxyVerwenden.Size = new System.Drawing.Size(401, 95);
            this.grpProxyVerwenden.TabIndex = 17;
            this.grpProxyVerwenden.TabStop = false;
            this.grpProxyVerwenden.Text = "Internet-Proxy-Einstellungen";
            // 
            // cbAutoDetectProxy
            // 
            this.cbAutoDetectProxy.AutoSize = true;
            this.cbAutoDetectProxy.Location = new System.Drawing.Point(12, 21);
            this.cbAutoDetectProxy.Name = "cbAutoDetectProxy";
            this.cbAutoDetectProxy.Size = new System.Drawing.Size(222, 17);
            this.cbAutoDetectProxy.TabIndex = 12;
            this.cbAutoDetectProxy.Text = "Proxyeinstellungen automatisch erkennen";
            this.cbAutoDetectProxy.UseVisualStyleBackColor = true;
            // 
            // cbByPassOnLocal
            // 
            this.cbByPassOnLocal.AutoSize = true;
            this.cbByPassOnLocal.Checked = true;
            this.cbByPassOnLocal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbByPassOnLocal.Location = new System.Drawing.Point(12, 67);
            this.cbByPassOnLocal.Name = "cbByPassOnLocal";
            this.cbByPassOnLocal.Size = new System.Drawing.Size(163, 17);
            this.cbByPassOnLocal.TabIndex = 11;
            this.cbByPassOnLocal.Text = "für lokale Adressen umgehen";
            this.cbByPassOnLocal.UseVisualStyleBackColor = true;
            // 
            // cbProxyVerwenden
            // 
            this.cbProxyVerwenden.AutoSize = true;
            this.cbProxyVerwenden.Location = new System.Drawing.Point(12, 44);
            this.cbProxyVerwenden.Name = "cbProxyVerwenden";
            this.cbProxyVerwenden.Size = new System.Drawing.Size(108, 17);
            this.cbProxyVerwenden.TabIndex = 7;
            this.cbProxyVerwenden.Text = "Proxy verwenden";
            this.cbProxyVerwenden.UseVisualStyleBackColor = true;
            // 
            // cbUseDefaultCredentials
            // 
            this.cbUseDefaultCredentials.AutoSize = true;
            this.cbUseDefaultCredentials.Checked = true;
            this.cbUseDefaultCredentials.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbUseDefaultCredentials.Location = new System.Drawing.Point(11, 73);
            this.cbUseDefaultCredentials.Name = "cbUseDefaultCredentials";
            this.cbUseDefaultCredentials.Size = new System.Drawing.Size(170, 17);
            this.cbUseDefaultCredentials.TabIndex = 8;
            this.cbUseDefaultCredentials.Text = "Standard-Benutzer verwenden";
            this.cbUseDefaultCredentials.UseVisualStyleBackColor = true;
            // 
            // grpProxySettings
            // 
            this.grpProxySettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpProxySettings.Controls.Add(this.grpAdresse);
            this.grpProxySettings.Controls.Add(this.grpCredentials);
            this.grpProxySettings.Controls.Add(this.cbUseDefaultCredentials);
            this.grpProxySettings.Location = new System.Drawing.Point(4, 104);
            this.grpProxySettings.Name = "grpProxySettings";
            this.grpProxySettings.Size = new System.Drawing.Size(400, 209);
            this.grpProxySettings.TabIndex = 16;
            this.grpProxySettings.TabStop = false;
            this.grpProxySettings.Text = "Proxy-Einstellungen";
            // 
            // grpAdresse
            // 
            this.grpAdresse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAdresse.Controls.Add(this.lblProxyAdresse);
            this.grpAdresse.Controls.Add(this.tbProxyAdresse);
            this.grpAdresse.Location = new System.Drawing.Point(11, 18);
            this.grpAdresse.Name = "grpAdresse";
            this.grpAdresse.Size = new System.Drawing.Size(378, 45);
            this.grpAdresse.TabIndex = 10;
            this.grpAdresse.TabStop = false;
            // 
            // lblProxyAdresse
            // 
            this.lblProxyAdresse.AutoSize = true;
            this.lblProxyAdresse.Location = new System.Drawing.Point(6, 19);
            this.lblProxyAdresse.Name = "lblProxyAdresse";
            this.lblProxyAdresse.Size = new System.Drawing.Size(74, 13);
            this.lblProxyAdresse.TabIndex = 1;
            this.lblProxyAdresse.Text = "Proxy-Adresse";
            // 
            // tbProxyAdresse
            // 
            this.tbProxyAdresse.Location = new System.Drawing.Point(86, 16);
            this.tbProxyAdresse.Name = "tbProxyAdresse";
            this.tbProxyAdresse.Size = new System.Drawing.Size(286, 20);
            this.tbProxyAdresse.TabIndex = 0;
            // 
            // grpCredentials
            // 
            this.grpCredentials.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCredentials.Controls.Add(this.tbProxyDomain);
            this.grpCredentials.Controls.Add(this.lblProxyDomain);
            this.grpCredentials.Controls.Add(this.tbPassword);
            this.grpCredentials.Controls.Add(this.tbUsername);
            this.grpCredentials.Controls.Add(this.lblPassword);
            this.grpCredentials.Controls.Add(this.lblProxyUserName);
            this.grpCredentials.Enabled = false;
            this.grpCredentials.Location = new System.Drawing.Point(11, 92);
            this.grpCredentials.Name = "grpCredentials";
            this.grpCredentials.Size = new System.Drawing.Size(378, 107);
            this.grpCredentials.TabIndex = 9;
            this.grpCredentials.TabStop = false;
            this.grpCredentials.Text = "Authentifizierung";
            // 
            // tbUsername
            // 
            this.tbUsername.Location = new System.Drawing.Point(85, 51);
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.Size = new System.Drawing.Size(201, 20);
            this.tbUsername.TabIndex = 4;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(5, 80);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 3;
            this.lblPassword.Text = "Password";
            // 
            // lblProxyUserName
            // 
            this.lblProxyUserName.AutoSize = true;
            this.lblProxyUserName.Location = new System.Drawing.Point(5, 54);
            this.lblProxyUserName.Name = "lblProxyUserName";
            this.lblProxyUserName.Size = new System.Drawing.Size(60, 13);
            this.lblProxyUserName.TabIndex = 2;
            this.lblProxyUserName.Text = "User-Name";
            // 
            // pb_save
            // 
            this.pb_save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pb_save.Location = new System.Drawing.Point(332, 319);
            this.pb_save.Name = "pb_save";
            this.pb_save.Size = new System.Drawing.Size(72, 23);
            this.pb_save.TabIndex = 18;
            this.pb_save.Text = "&Speichern";
            this.pb_save.Click += new System.EventHandler(this.pb_save_Click);
            // 
            // ProxyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpProxyVerwenden);
            this.Controls.Add(this.grpProxySettings);
            this.Controls.Add(this.pb_save);
            this.Name = "ProxyControl";
            this.Size = new System.Drawing.Size(409, 349);
            this.grpProxyVerwenden.ResumeLayout(false);
            this.grpProxyVerwenden.PerformLayout();
            this.grpProxySettings.ResumeLayout(false);
            this.grpProxySettings.PerformLayout();
            this.grpAdresse.ResumeLayout(false);
            this.grpAdresse.PerformLayout();
            this.grpCredentials.ResumeLayout(false);
            this.grpCredentials.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.TextBox tbProxyDomain;
        private System.Windows.Forms.Label lblProxyDomain;
        protected System.Windows.Forms.TextBox tbPassword;
        protected System.Windows.Forms.GroupBox grpProxyVerwenden;
        protected System.Windows.Forms.CheckBox cbAutoDetectProxy;
        protected System.Windows.Forms.CheckBox cbByPassOnLocal;
        protected System.Windows.Forms.CheckBox cbProxyVerwenden;
        protected System.Windows.Forms.CheckBox cbUseDefaultCredentials;
        protected System.Windows.Forms.GroupBox grpProxySettings;
        protected System.Windows.Forms.GroupBox grpAdresse;
        private System.Windows.Forms.Label lblProxyAdresse;
        protected System.Windows.Forms.TextBox tbProxyAdresse;
        protected System.Windows.Forms.GroupBox grpCredentials;
        protected System.Windows.Forms.TextBox tbUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblProxyUserName;
        protected System.Windows.Forms.Button pb_save;
    }
}

/*
 * Edits a proxy configuration read through Adam.Proxy. Setting Adam copies the stored values into
 * the check boxes and text boxes. The save button writes them back and calls Save. Two check-box
 * handlers switch the address and credential groups on or off; they are attached only when the
 * control loads, so Initialize applies their effect itself.
 */
using System;
using System.Windows.Forms;

namespace BriraFen.LU.UI
{
    public partial class ProxyControl : UserControl
    {
        #region private fields

        /// <summary>
        /// Must be set through Adam before the save button is used, because Configuration reads
        /// Adam.Proxy.
        /// </summary>
        private Bll.Adam adam;

        #endregion private fields

        public ProxyControl()
        {
            InitializeComponent();
            this.Load += new EventHandler(Proxy_Load);
        }

        private void Proxy_Load(object sender, EventArgs e)
        {
            // Attached on Load rather than in the constructor, so Checked changes made by
            // Initialize before then do not fire these handlers.
            this.cbUseDefaultCredentials.CheckedChanged += new System.EventHandler(this.cbUseDefaultCredentials_CheckedChanged);
            this.cbProxyVerwenden.CheckedChanged += new System.EventHandler(this.cbProxyVerwenden_CheckedChanged);
        }
        #region private properties

        /// <summary>
        /// The setter fills the controls from the new configuration right away, so later
        /// assignments replace any unsaved edits.
        /// </summary>
        internal Bll.Adam Adam { private get { return adam; } set { adam = value; Initialize(); } }

        private Bll.ProxyConfiguration Configuration { get { return Adam.Proxy; } }

        #endregion private properties

        #region events
        private void cbProxyVerwenden_CheckedChanged(object sender, EventArgs e)
        {
            // Everything is disabled first and re-enabled only when the box is checked, so one
            // pass gives the correct state either way.
            grpAdresse.Enabled = false;
            grpCredentials.Enabled = false;
            grpProxySettings.Enabled = false;

            if (this.cbProxyVerwenden.Checked == true)
            {
                grpAdresse.Enabled = true;
                grpCredentials.Enabled = true;
                grpProxySettings.Enabled = true;
            }
            // Reapplied because the line above re-enables grpCredentials; with default credentials
            // checked it must end up disabled again.
            cbUseDefaultCredentials_CheckedChanged(this, EventArgs.Empty);
        }

        private void cbUseDefaultCredentials_CheckedChanged(object sender, EventArgs e)
        {
            this.grpCredentials.Enabled = !this.cbUseDefaultCredentials.Checked;
        }

        private void Initialize()
        {
            this.cbAutoDetectProxy.Checked = Configuration.AutoDetectProxy;
            this.cbProxyVerwenden.Checked = Configuration.ProxyVerwenden;
            this.cbByPassOnLocal.Checked = Configuration.ByPassProxyOnLocal;

            this.cbUseDefaultCredentials.Checked = Configuration.UseDefaultCredentials;

            this.tbProxyAdresse.Text = Configuration.ProxyAddress;
            this.tbProxyDomain.Text = Configuration.ProxyDomain;
            this.tbUsername.Text = Configuration.ProxyUserName;
            this.tbPassword.Text = Configuration.ProxyPassword;

            // Handlers may not be attached yet, so enabled states are refreshed explicitly after
            // loading.
            cbProxyVerwenden_CheckedChanged(this, EventArgs.Empty);
        }
        private void pb_save_Click(object sender, EventArgs e)
        {
            Configuration.AutoDetectProxy = this.cbAutoDetectProxy.Checked;
            Configuration.ProxyVerwenden = this.cbProxyVerwenden.Checked;
            Configuration.ByPassProxyOnLocal = this.cbByPassOnLocal.Checked;

            Configuration.UseDefaultCredentials = this.cbUseDefaultCredentials.Checked;

            Configuration.ProxyAddress = this.tbProxyAdresse.Text;
            Configuration.ProxyDomain = this.tbProxyDomain.Text;
            Configuration.ProxyUserName = this.tbUsername.Text;
            Configuration.ProxyPassword = this.tbPassword.Text;
            // Called only after every field is assigned, so it stores the complete form state.
            Configuration.Save();
        }

        #endregion
    }
}

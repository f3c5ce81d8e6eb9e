using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;


namespace Options
{
    internal partial class OptionsDialog : Form
    {
        // MessageHandler types
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);
        
        /// <summary>
        /// Message subscribers; FireMessage below passes on only error messages and non-removable
        /// ones.
        /// </summary>
        private MessageHandler g;

        // MessageHandler types
        public event MessageHandler OnMessage
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                g += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                g -= value;
            }
        }
        /// <summary>
        /// Only the first flag is checked: a message goes through when it is an error or when
        /// bNonRemovable[0] is true.
        /// </summary>
        private void FireMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            bool b = false;
            if (bNonRemovable != null && bNonRemovable.Length > 0 && bNonRemovable[0] == true)    b = true;

            if (bError == true || b == true)    // MSglvOpStatus is deleted before writing a "non-error" status message
            {                                   // but only if it is an error message or a non-removable message shall be set
                if (g != null)
                {
                    g(sender, strMessage, bError, bNonRemovable);
                }
            }
        }
        private void FireMessage(string strMessage, bool bError, params bool[] bNonRemovable)
        {
            FireMessage(this, strMessage, bError, bNonRemovable);
        }

        public delegate void ButtonApplyHandlercs(bool bEnabled);
        public event ButtonApplyHandlercs OnButtonApply;
        protected void NotifyButtonApply(bool bEnabled)
        {
            if (OnButtonApply != null)
            {
                OnButtonApply(bEnabled);
            }
        }

        private Options m_cParent = null;
        private ToolStripMenuItem m_mnuOptions = null;

        private OptionsTrace m_cTrace = null;
        private OptionsThumbs m_cThumbs = null;
        private OptionsAssign m_cAssign = null;
        private OptionsFileMask m_cFileMask = null;
        private OptionsMusic m_cMusic = null;
        private OptionsChars m_cChars = null;
        private OptionsDatabaseCddb m_cDatabaseCddb = null;
        private OptionsDatabasePlan m_cDatabasePlan = null;

        // Constructors

        public OptionsDialog(Options parent, ToolStripMenuItem menuOptions, Options.MessageHandler OnMessage)
        {
            // Pages read m_cParent's registry path while they are being built, so it must be set
            // before they are constructed.
            m_cParent = parent;
            g += new MessageHandler(OnMessage);
            InitializeComponent();
            if (menuOptions != null)
            {
                m_mnuOptions = menuOptions;
                m_mnuOptions.Click += new EventHandler(mnuOptions_Click);
            }

            // Tab order follows the order of insertion; each page loads its registry values in its
            // own constructor.
            m_cTrace = new OptionsTrace(this, this.m_cParent, new MessageHandler(OnMessage));
            m_cTabControl.TabPages.Add(m_cTrace);
            
            m_cThumbs = new OptionsThumbs(this, this.m_cParent, new MessageHandler(OnMessage));
            m_cTabControl.TabPages.Add(m_cThumbs);

            m_cAssign = new OptionsAssign(this, this.m_cParent, new MessageHandler(OnMessage));
            m_cTabControl.TabPages.Add(m_cAssign);

            m_cFileMask = new OptionsFileMask(this, this.m_cParent, new MessageHandler(OnMessage));
            m_cTabControl.TabPages.Add(m_cFileMask);

            m_cMusic = new OptionsMusic(this, this.m_cParent, new MessageHandler(OnMessage));
            m_cTabControl.TabPages.Add(m_cMusic);

            m_cChars = new OptionsChars(this, this.m_cParent, new MessageHandler(OnMessage));
            m_cTabControl.TabPages.Add(m_cChars);
            
            m_cDatabaseCddb = new OptionsDatabaseCddb(this, this.m_cParent, new MessageHandler(OnMessage));
            m_cTabControl.TabPages.Add(m_cDatabaseCddb);
            
            m_cDatabasePlan = new OptionsDatabasePlan(this, this.m_cParent, new MessageHandler(OnMessage));
            m_cTabControl.TabPages.Add(m_cDatabasePlan);
        }

        // "Options" MenuItem Click Event under "Tools"
        private void mnuOptions_Click(object sender, EventArgs e)
        {
            // Shows an information box every time before the dialog opens.
            MessageBox.Show("OptionsDialog - Show", "Options.DLL", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Show is modeless, so the DialogResult checks in FormClosing depend on the buttons
            // setting DialogResult themselves.
            this.Show();
        }

        // Controls (Buttons)

        private void btnOk_Click(object sender, EventArgs e)
        {
            cBtnOkClicked();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            cBtnCancelClicked();
        }
        private void btnApply_Click(object sender, EventArgs e)
        {
            cBtnApplyClicked();
        }

        /// <summary>
        /// When OK closes the form, cBtnOkClicked can run twice, once from the click and once here;
        /// the bEnabled flags keep the thumbnail and assignment pages from saving twice.
        /// </summary>
        private void OptionsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                cBtnOkClicked();
                return;
            }
            if (this.DialogResult == DialogResult.Cancel)
            {
                cBtnCancelClicked();
                return;
            }
            if (this.DialogResult == DialogResult.Abort)
            {
                cBtnCancelClicked();
                return;
            }
        }

        /// <summary>
        /// The database pages are saved first, before trace and the other pages; Apply uses the
        /// same order.
        /// </summary>
        private void cBtnOkClicked()
        {
            m_cDatabaseCddb.cSaveOptions();
            m_cDatabasePlan.cSaveOptions();
            m_cTrace.cSaveOptions();
            m_cThumbs.cTabPageSaveOptions();
            m_cAssign.cTabPageSaveOptions();
            m_cFileMask.cSaveOptions();
            m_cMusic.cSaveOptions();
            m_cChars.cSaveOptions();
        }

        /// <summary>
        /// Cancel does not roll back edits already held in the static fields; it only closes the
        /// CDDB database and shows any error text.
        /// </summary>
        private void cBtnCancelClicked()
        {
            
            // Close the CDDB Database
            string err;
            if (!Options.CloseCddbDatabase(out err))    MessageBox.Show(err, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void cBtnApplyClicked()
        {
            m_cDatabaseCddb.cSaveOptions();
            m_cDatabasePlan.cSaveOptions();
            m_cTrace.cSaveOptions();
            m_cThumbs.cTabPageSaveOptions();
            m_cAssign.cTabPageSaveOptions();
            m_cFileMask.cSaveOptions();
            m_cMusic.cSaveOptions();
            m_cChars.cSaveOptions();
        }

    } // end of OptionsDialog class

} // end of Options namespace

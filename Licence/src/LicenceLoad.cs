/*
 * Lets the user enter a licence key and base64 licence data, either typed or filled from a file,
 * then decrypts it, tests it on the owning LicenceDialog and saves it to the machine only when the
 * test passes. btnLoad_Click drives the flow: it decodes the data, calls
 * LicenceDialog.DecryptLicence, swaps the dialog's m_licString to run the test, and restores the
 * earlier value if the test or the save fails. Every outcome is reported through the OnMessage
 * event, which the constructor wires to the caller's handler before the controls are built.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Licence
{
    /// <summary>
    /// Page "Load": takes a licence key and its encrypted licence data (base64, typed or pasted,
    /// or read from a file), tests the licence and stores it only when the check accepts it.
    /// </summary>
    internal class LicenceLoad : UserControl
    {
        public event MessageHandler OnMessage
        {
            // Synchronized locks the instance for each add and remove, so two threads subscribing
            // at once cannot lose a handler while the delegate is combined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_OnMessage += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_OnMessage -= value;
            }
        }
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);

        private void FireMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            // With no subscriber the message is dropped without notice.
            if (m_OnMessage != null)
            {
                m_OnMessage(sender, strMessage, bError, bNonRemovable);
            }
        }

        /// <summary>
        /// Overload that names this control as sender; bNonRemovable is passed on as given, which
        /// is an empty array when the caller supplies none.
        /// </summary>
        private void FireMessage(string strMessage, bool bError, params bool[] bNonRemovable)
        {
            FireMessage(this, strMessage, bError, bNonRemovable);
        }

        private IContainer components = null;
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
        /// Besides building the controls, this creates the resources field, which btnLoad_Click
        /// later reads for its message texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenceLoad));
            this.labelKey = new System.Windows.Forms.Label();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.labelData = new System.Windows.Forms.Label();
            this.textBoxData = new System.Windows.Forms.TextBox();
            this.btnFile = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelKey
            // 
            resources.ApplyResources(this.labelKey, "labelKey");
            this.labelKey.Name = "labelKey";
            // 
            // textBoxKey
            // 
            resources.ApplyResources(this.textBoxKey, "textBoxKey");
            this.textBoxKey.Name = "textBoxKey";
            // 
            // labelData
            // 
            resources.ApplyResources(this.labelData, "labelData");
            this.labelData.Name = "labelData";
            // 
            // textBoxData
            // 
            resources.ApplyResources(this.textBoxData, "textBoxData");
            this.textBoxData.Multiline = true;
            this.textBoxData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxData.Name = "textBoxData";
            // 
            // btnFile
            // 
            resources.ApplyResources(this.btnFile, "btnFile");
            this.btnFile.Name = "btnFile";
            this.btnFile.UseVisualStyleBackColor = true;
            this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
            // 
            // btnLoad
            // 
            resources.ApplyResources(this.btnLoad, "btnLoad");
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // LicenceLoad
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnFile);
            this.Controls.Add(this.textBoxData);
            this.Controls.Add(this.labelData);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.labelKey);
            this.Name = "LicenceLoad";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.ComponentResourceManager resources;
        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.TextBox textBoxKey;
        private System.Windows.Forms.Label labelData;
        private System.Windows.Forms.TextBox textBoxData;
        private System.Windows.Forms.Button btnFile;
        private System.Windows.Forms.Button btnLoad;

        #endregion

        private MessageHandler m_OnMessage;

        private Licence m_cParent;
        private LicenceDialog m_cChild;

        internal LicenceLoad(LicenceDialog cChild, Licence cParent, LicenceDialog.MessageHandler OnMessage)
        {
            m_cParent = cParent;
            m_cChild = cChild;

            // Wraps the dialog's handler in this control's delegate type, which works because both
            // delegate types share the same signature.
            m_OnMessage += new LicenceLoad.MessageHandler(OnMessage);

            InitializeComponent();
        }

        //******************************************************************
        // cTabPageSelected
        //
        public void cTabPageSelected()
        {
        }

        //******************************************************************
        // cTabPageDeselected
        //
        public void cTabPageDeselected()
        {
        }

        //******************************************************************
        // btnFile_Click: reads a licence file into the data box as base64
        //
        private void btnFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // Cancelling leaves the data box unchanged.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // The whole file is read into memory; a read error such as a missing file or
                    // denied access is reported and the box keeps its old text.
                    textBoxData.Text = Convert.ToBase64String(File.ReadAllBytes(dlg.FileName));
                }
                catch (System.Exception ex)
                {
                    FireMessage(ex.Message, true);
                }
            }
        }

        //******************************************************************
        // btnLoad_Click: decrypts and tests the licence; stores it only when it is valid
        //
        private void btnLoad_Click(object sender, EventArgs e)
        {
            string strKey = textBoxKey.Text.Trim();
            byte[] enc;
            try
            {
                // Convert.FromBase64String skips whitespace inside the text, so wrapped lines are
                // accepted; an empty box decodes to an empty array and goes on to decryption.
                enc = Convert.FromBase64String(textBoxData.Text.Trim());
            }
            catch (FormatException)
            {
                FireMessage(resources.GetString("strNoBase64"), true);
                return;
            }

            // DecryptLicence decrypts in place; the encrypted copy is what gets stored
            byte[] encStore = (byte[])enc.Clone();
            LicenceString licString;
            try
            {
                // Any exception from decryption, for example from damaged data, stops the load and
                // is reported with its own text.
                licString = LicenceDialog.DecryptLicence(enc, strKey);
            }
            catch (System.Exception ex)
            {
                FireMessage(resources.GetString("strDamaged") + " " + ex.Message, true);
                return;
            }

            // cLizenzierungTest takes no argument, so the candidate is placed in m_licString
            // first; the old value is kept so it can be restored if the test refuses or the save
            // fails.
            LicenceString licOld = m_cChild.m_licString;
            m_cChild.m_licString = licString;
            if (!m_cChild.cLizenzierungTest())
            {
                m_cChild.m_licString = licOld;
                FireMessage(resources.GetString("strRefused"), true);
                return;
            }

            try
            {
                // Stores the key and the untouched encrypted bytes under the parent's RegistryKey
                // plus the subkey "Lic", so a RegistryKey of "Software\A" gives "Software\A\Lic".
                m_cChild.SaveLicenceToLocalMachine(m_cParent.RegistryKey + @"\" + "Lic", strKey, encStore);
            }
            catch (System.Exception ex)
            {
                // Rolls back the in-memory licence so it matches what is stored.
                m_cChild.m_licString = licOld;
                FireMessage(resources.GetString("strNotSaved") + " " + ex.Message, true);
                return;
            }
            // Only on this path does the new licence stay in m_licString.
            FireMessage(resources.GetString("strSaved"), false);
        }
    }
}

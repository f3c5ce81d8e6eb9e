/*
 * Lets the user edit an original character set and an equal-length replacement set, and stores
 * both in the current user's registry. The constructor builds the controls, then loads the stored
 * strings, or the static defaults when none are stored, into two text boxes. Each edit copies the
 * box text into a static field shared by every instance. When both texts then have the same
 * length, the edit enables the owning dialog's Apply button and sets a pending flag.
 * cTabPageSaveOptions writes the two strings to the registry only while that flag is set, then
 * clears it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Options
{
    class OptionsChars : System.Windows.Forms.UserControl
    {
        private FolderBrowserDialog fbd;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtRepl;
        private System.Windows.Forms.TextBox txtOrig;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base class
        /// release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsChars));
            this.fbd = new System.Windows.Forms.FolderBrowserDialog();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRepl = new System.Windows.Forms.TextBox();
            this.txtOrig = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // fbd
            // 
            resources.ApplyResources(this.fbd, "fbd");
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // txtRepl
            // 
            this.txtRepl.AccessibleDescription = null;
            this.txtRepl.AccessibleName = null;
            resources.ApplyResources(this.txtRepl, "txtRepl");
            this.txtRepl.BackgroundImage = null;
            this.txtRepl.Font = null;
            this.txtRepl.Name = "txtRepl";
            this.txtRepl.TextChanged += new System.EventHandler(this.txtRepl_TextChanged);
            // 
            // txtOrig
            // 
            this.txtOrig.AccessibleDescription = null;
            this.txtOrig.AccessibleName = null;
            resources.ApplyResources(this.txtOrig, "txtOrig");
            this.txtOrig.BackgroundImage = null;
            this.txtOrig.Font = null;
            this.txtOrig.Name = "txtOrig";
            this.txtOrig.TextChanged += new System.EventHandler(this.txtOrig_TextChanged);
            // 
            // OptionsChars
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtRepl);
            this.Controls.Add(this.txtOrig);
            this.Font = null;
            this.Name = "OptionsChars";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        // Define a OnMessage event delegate type for this class
        public delegate void MessageHandler(object sender, string strMessage, bool bError,
            params bool[] bNonRemovable);

        // Define a OnMessage event using the delegate type
        public event MessageHandler OnMessage;

        // Define a method for firing the event
        void FireMessage(object sender, string strMessage, bool bError,
            params bool[] bNonRemovable)
        {
            // The null check makes firing a no-op when nobody has subscribed.
            if (OnMessage != null)
            {
                OnMessage(sender, strMessage, bError, bNonRemovable);
            }
        }

        // wrapper to collect the arguments, and call the main FireMessage(...) method
        void FireMessage(string strMessage, bool bError, params bool[]
bNonRemovable)
        {
            FireMessage(this, strMessage, bError, bNonRemovable);
        }

        // Member variables
        public static string m_strCharsOrig = "/:";
        /// <summary>
        /// Static, so every instance reads and writes the same value; this default and the original
        /// default above are both two characters long, so the pair starts out with matching
        /// lengths.
        /// </summary>
        public static string m_strCharsRepl = "--";
        /// <summary>
        /// True only after an edit left both texts the same length and before the next save; it
        /// guards the registry writes.
        /// </summary>
        private bool bEnabled = false;
        /// <summary>
        /// Supplies the registry path pieces, RegistryKey and ProgramName.
        /// </summary>
        private Options m_cParent;
        /// <summary>
        /// The owning dialog, whose btnApply the edit handlers enable.
        /// </summary>
        private OptionsDialog m_cChild;

        // Constructor
        // Define a receiver/handler of your event (i.e. an event receiver)
        internal OptionsChars(OptionsDialog cChild, Options cParent,
            OptionsDialog.MessageHandler OnMessage)
        {
            // Initialize the members
            m_cParent = cParent;
            m_cChild = cChild;

            // Wraps the caller's OptionsDialog handler in this class's delegate type so
            // FireMessage reaches it.
            this.OnMessage += new OptionsChars.MessageHandler(OnMessage);

            // Must be called after m_cParent, m_cChild and OnMessage have been initialized!
            InitializeComponent();

            // avoid errors in Designer view!
            if (this.DesignMode) return;

            cOptionsCharsInitialize();
        }

        private void cOptionsCharsInitialize()
        {
            // Reading the registry here needs m_cParent, which the constructor has already set.
            CharsOrig = RegistryCharsOrig;
            CharsRepl = RegistryCharsRepl;

            // Setting the text raises txtOrig_TextChanged, which caps txtRepl.MaxLength at the
            // loaded length, e.g. 2 for the default; the text already equals CharsOrig, so the
            // flag stays clear and loading counts as no edit.
            txtOrig.Text = CharsOrig;
            txtRepl.Text = CharsRepl;
        }

        //***************************cOptionsTabPageSelected*******************************
        internal void cTabPageSelected()
        {
        }

        //**********************cOptionsTabPageDeselected*****************************
        internal void cTabPageDeselected()
        {
        }

        internal void cTabPageSaveOptions()
        {
            // Without the flag a save is skipped, so values with mismatched lengths never reach
            // the registry.
            if (bEnabled)
            {
                RegistryCharsOrig = CharsOrig;
                RegistryCharsRepl = CharsRepl;
                // Clearing the flag keeps a second Apply from rewriting unchanged values.
                bEnabled = false;
            }
        }

        #region Controls Handling

        /// <summary>
        /// Capping txtRepl at the length of txtOrig stops the replacement from growing longer than
        /// the original. Shortening txtOrig does not trim text already entered in txtRepl; a
        /// mismatch clears the flag, so nothing is saved until the lengths match again.
        /// </summary>
        private void txtOrig_TextChanged(object sender, EventArgs e)
        {
            // Set the max length to make sure same number of characters are entered
            // as are in the original text
            txtRepl.MaxLength = txtOrig.Text.Length;
            // Skips the flag logic when the text matches the stored value, as it does during
            // loading.
            if (txtOrig.Text != CharsOrig)
            {
                // The field is updated even when the lengths differ; only the save is held back.
                CharsOrig = txtOrig.Text;
                // Enable Apply once both texts have the same length
                if (txtOrig.Text.Length == txtRepl.Text.Length)
                {
                    m_cChild.btnApply.Enabled = true;
                    bEnabled = true;
                }
                else
                {
                    bEnabled = false;
                }
            }
        }

        /// <summary>
        /// Same rule as for the original text, e.g. with "/:" in txtOrig, typing "-" gives lengths
        /// 2 and 1, so the flag is cleared; typing a second character gives 2 and 2, so Apply is
        /// enabled and the flag is set.
        /// </summary>
        private void txtRepl_TextChanged(object sender, EventArgs e)
        {
            if (txtRepl.Text != CharsRepl)
            {
                CharsRepl = txtRepl.Text;
                // Enable Apply once both texts have the same length
                if (txtOrig.Text.Length == txtRepl.Text.Length)
                {
                    m_cChild.btnApply.Enabled = true;
                    bEnabled = true;
                }
                else
                {
                    bEnabled = false;
                }
            }
        }

        #endregion Controls Handling

        #region Properties

        //*****************************Properties******************************
        private string CharsOrig
        {
            get
            {
                return m_strCharsOrig;
            }
            set
            {
                m_strCharsOrig = value;
            }
        }

        private string RegistryCharsOrig
        {
            get
            {
                // The current field value is the fallback when the key or the CharsOrig value is
                // missing.
                string strCharsOrig = m_strCharsOrig;

                // OpenSubKey opens read-only and returns null when the key does not exist, hence
                // the check below.
                RegistryKey Options = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);
                if (Options != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name);
                    // GetValue returns the fallback when the value name is absent; the cast
                    // expects a string value.
                    strCharsOrig = (string)Options.GetValue("CharsOrig", strCharsOrig);
                    Options.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "CharsOrig = " + strCharsOrig);

                return strCharsOrig;
            }
            set
            {
                string strCharsOrig = value;

                // CreateSubKey opens the key writable, creating it first if it is missing, so the
                // write does not depend on an earlier save.
                RegistryKey Options = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);

                Options.SetValue("CharsOrig", strCharsOrig, RegistryValueKind.String);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name + ", CharsOrig = " +
                    strCharsOrig);
                Options.Close();
            }
        }

        private string CharsRepl
        {
            get
            {
                return m_strCharsRepl;
            }
            set
            {
                m_strCharsRepl = value;
            }
        }

        private string RegistryCharsRepl
        {
            get
            {
                // Same fallback as for the original characters: the field value stands when the
                // key or the CharsRepl value is missing.
                string strCharsRepl = m_strCharsRepl;

                RegistryKey Options = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);
                if (Options != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name);
                    strCharsRepl = (string)Options.GetValue("CharsRepl", strCharsRepl);
                    Options.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "CharsRepl = " + strCharsRepl);

                return strCharsRepl;
            }
            set
            {
                string strCharsRepl = value;

                // Writes to the same key as the original characters, under the value name
                // CharsRepl.
                RegistryKey Options = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);

                Options.SetValue("CharsRepl", strCharsRepl, RegistryValueKind.String);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name + ", CharsRepl = " +
                    strCharsRepl);
                Options.Close();
            }
        }
        #endregion Properties
    }
}

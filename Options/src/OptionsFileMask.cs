/*
 * Edits a file mask string and a three-way radio choice, and stores them in the current user's
 * registry as FileMask plus the DWord flags useCD, useDB and useDBoverwrite. The mask can be typed
 * or picked in cmbFileMask, extended by appending a piece of the entry chosen in cmbMask, reset to
 * cmbFileMask's first item, or cleared. Every handler copies control state into static fields
 * shared by all instances, enables the owning dialog's Apply button and sets a pending flag.
 * cTabPageSaveOptions writes all four values only while that flag is set. Loading at construction
 * reads the registry with the static fields as fallbacks, then clears Apply and the flag.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Options
{
    internal class OptionsFileMask : System.Windows.Forms.UserControl
    {
        private FolderBrowserDialog fbd;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Holds label1 and the three radio buttons; sharing one container is what lets WinForms
        /// keep only one of them checked.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.GroupBox groupBox5;
        /// <summary>
        /// A fixed drop-down list whose chosen entry is appended to the mask rather than replacing
        /// it.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbMask;
        private System.Windows.Forms.GroupBox groupBox4;
        /// <summary>
        /// Editable, so FileMask follows both typed text and picked items.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbFileMask;
        private System.Windows.Forms.Button btnResetToDefault;
        private System.Windows.Forms.Button btnClearFileMask;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsFileMask));
            this.fbd = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cmbMask = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cmbFileMask = new System.Windows.Forms.ComboBox();
            this.btnResetToDefault = new System.Windows.Forms.Button();
            this.btnClearFileMask = new System.Windows.Forms.Button();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label1);
            this.groupBox6.Controls.Add(this.radioButton3);
            this.groupBox6.Controls.Add(this.radioButton2);
            this.groupBox6.Controls.Add(this.radioButton1);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioButton3
            // 
            resources.ApplyResources(this.radioButton3, "radioButton3");
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.TabStop = true;
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton3.Click += new System.EventHandler(this.radioButton3_Click);
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = true;
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.Click += new System.EventHandler(this.radioButton2_Click);
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Click += new System.EventHandler(this.radioButton1_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.cmbMask);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // cmbMask
            // 
            this.cmbMask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMask.FormattingEnabled = true;
            this.cmbMask.Items.AddRange(new object[] {
            resources.GetString("cmbMask.Items"),
            resources.GetString("cmbMask.Items1"),
            resources.GetString("cmbMask.Items2"),
            resources.GetString("cmbMask.Items3"),
            resources.GetString("cmbMask.Items4"),
            resources.GetString("cmbMask.Items5"),
            resources.GetString("cmbMask.Items6"),
            resources.GetString("cmbMask.Items7")});
            resources.ApplyResources(this.cmbMask, "cmbMask");
            this.cmbMask.Name = "cmbMask";
            this.cmbMask.SelectionChangeCommitted += new System.EventHandler(this.cmbMask_SelectionChangeCommitted);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cmbFileMask);
            this.groupBox4.Controls.Add(this.btnResetToDefault);
            this.groupBox4.Controls.Add(this.btnClearFileMask);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // cmbFileMask
            // 
            this.cmbFileMask.FormattingEnabled = true;
            this.cmbFileMask.Items.AddRange(new object[] {
            resources.GetString("cmbFileMask.Items"),
            resources.GetString("cmbFileMask.Items1"),
            resources.GetString("cmbFileMask.Items2"),
            resources.GetString("cmbFileMask.Items3"),
            resources.GetString("cmbFileMask.Items4"),
            resources.GetString("cmbFileMask.Items5")});
            resources.ApplyResources(this.cmbFileMask, "cmbFileMask");
            this.cmbFileMask.Name = "cmbFileMask";
            this.cmbFileMask.SelectedValueChanged += new System.EventHandler(this.cmbFileMask_SelectedValueChanged);
            // 
            // btnResetToDefault
            // 
            resources.ApplyResources(this.btnResetToDefault, "btnResetToDefault");
            this.btnResetToDefault.Name = "btnResetToDefault";
            this.btnResetToDefault.UseVisualStyleBackColor = true;
            this.btnResetToDefault.Click += new System.EventHandler(this.btnResetToDefault_Click);
            // 
            // btnClearFileMask
            // 
            resources.ApplyResources(this.btnClearFileMask, "btnClearFileMask");
            this.btnClearFileMask.Name = "btnClearFileMask";
            this.btnClearFileMask.UseVisualStyleBackColor = true;
            this.btnClearFileMask.Click += new System.EventHandler(this.btnClearFileMask_Click);
            // 
            // OptionsFileMask
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Name = "OptionsFiles";
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        // Define a OnMessage event delegate type for this class
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);

        // Define a OnMessage event using the delegate type
        public event MessageHandler OnMessage;

        // Define a method for firing the event
        void FireMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            // The null check makes firing a no-op when nobody has subscribed.
            if (OnMessage != null)
            {
                OnMessage(sender, strMessage, bError, bNonRemovable);
            }
        }

        // wrapper to collect the arguments, and call the main FireMessage(...) method
        void FireMessage(string strMessage, bool bError, params bool[] bNonRemovable)
        {
            FireMessage(this, strMessage, bError, bNonRemovable);
        }

        // Member variables
        public static string m_strFileMask = "";
        /// <summary>
        /// Static defaults: with no stored values the third button starts checked and the other two
        /// unchecked.
        /// </summary>
        public static bool m_bButton1 = false;
        public static bool m_bButton2 = false;
        public static bool m_bButton3 = true;
        /// <summary>
        /// True from the first edit until the next save; loading clears it again.
        /// </summary>
        private bool bEnabled = false;
        /// <summary>
        /// Supplies the registry path pieces, RegistryKey and ProgramName.
        /// </summary>
        private Options m_cParent;
        private OptionsDialog m_cChild;

        // Constructor
        // Define a receiver/handler of your event (i.e. an event receiver)
        internal OptionsFileMask(OptionsDialog cChild, Options cParent, OptionsDialog.MessageHandler OnMessage)
        {
            // Initialize the members
            m_cParent = cParent;
            m_cChild = cChild;

            // Wraps the caller's OptionsDialog handler in this class's delegate type so
            // FireMessage reaches it.
            this.OnMessage += new OptionsFileMask.MessageHandler(OnMessage);

            // Must be called after m_cParent, m_cChild and OnMessage have been initialized!
            InitializeComponent();

            // avoid errors in Designer view!
            if (this.DesignMode) return;

            cOptionsFilesInitialize();
        }

        private void cOptionsFilesInitialize()
        {
            // RegistryFileMask falls back to cmbFileMask.Items[0], so this load needs
            // InitializeComponent to have filled the list first.
            FileMask = RegistryFileMask;
            Button1 = RegistryButton1;
            Button2 = RegistryButton2;
            Button3 = RegistryButton3;

            cmbFileMask.Text = FileMask;

            // Only one button is expected to be set; if the registry holds more than one true
            // flag, the group's exclusivity decides which stays checked.
            radioButton1.Checked = Button1;
            radioButton2.Checked = Button2;
            radioButton3.Checked = Button3;

            // Setting the text fires cmbFileMask_SelectedValueChanged, which counts as an edit;
            // loading is none, so Apply and the flag are reset, as on the database pages.
            m_cChild.btnApply.Enabled = false;
            bEnabled = false;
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
            // All four values are written together, so a change to any one of them rewrites the
            // rest as well.
            if (bEnabled)
            {
                RegistryFileMask = FileMask;
                RegistryButton1 = this.Button1;
                RegistryButton2 = this.Button2;
                RegistryButton3 = this.Button3;
                bEnabled = false;
            }
        }

        #region Controls Handling

        private void cmbMask_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string strSelectedMask;
            // Index 0 is cut at its first space and every other index is cut to its first two
            // characters.
            int n = cmbMask.SelectedIndex;

            if (n == 0)
            {
                // Assumes the first item contains a space; IndexOf returns -1 otherwise.
                int i = ((string)cmbMask.SelectedItem).IndexOf(" ");
                strSelectedMask = ((string)cmbMask.SelectedItem).Substring(0, i);
            }
            else
            {
                strSelectedMask = ((string)cmbMask.SelectedItem).Substring(0, 2);
            }

            // Appends rather than replaces, e.g. with "abc" in cmbFileMask and a chosen item at
            // index 2 reading "xy something", the mask becomes "abcxy".
            FileMask = cmbFileMask.Text + strSelectedMask;
            cmbFileMask.Text = FileMask;

            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        /// <summary>
        /// Runs for picks from the list and for text assignments made by the other handlers, as the
        /// loading comment notes, so these count as edits too.
        /// </summary>
        private void cmbFileMask_SelectedValueChanged(object sender, EventArgs e)
        {
            FileMask = cmbFileMask.Text;
            cmbFileMask.Text = FileMask;

            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        private void btnResetToDefault_Click(object sender, EventArgs e)
        {
            // The first list item is also the registry fallback, so reset and first run give the
            // same mask.
            FileMask = (string)cmbFileMask.Items[0];
            cmbFileMask.Text = FileMask;

            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        private void btnClearFileMask_Click(object sender, EventArgs e)
        {
            // An empty mask is a valid stored value, unlike a missing one, which reloads as the
            // first list item.
            FileMask = "";
            cmbFileMask.Text = FileMask;

            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        /// <summary>
        /// Click arrives after the group has updated Checked, so reading all three buttons captures
        /// the new exclusive state; the same holds for the other two handlers, which are identical.
        /// </summary>
        private void radioButton1_Click(object sender, EventArgs e)
        {
            Button1 = radioButton1.Checked;
            Button2 = radioButton2.Checked;
            Button3 = radioButton3.Checked;

            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        private void radioButton2_Click(object sender, EventArgs e)
        {
            Button1 = radioButton1.Checked;
            Button2 = radioButton2.Checked;
            Button3 = radioButton3.Checked;

            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        private void radioButton3_Click(object sender, EventArgs e)
        {
            Button1 = radioButton1.Checked;
            Button2 = radioButton2.Checked;
            Button3 = radioButton3.Checked;

            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        #endregion Controls Handling

        #region Properties

        //*****************************Properties******************************
        private string FileMask
        {
            get
            {
                return m_strFileMask;
            }
            set
            {
                m_strFileMask = value;
            }
        }

        private string RegistryFileMask
        {
            get
            {
                // Fallback when the key or the FileMask value is missing; the static default is
                // not used here.
                string strFileMask = (string)cmbFileMask.Items[0];

                // OpenSubKey opens read-only and returns null when the key does not exist, hence
                // the check below.
                RegistryKey Options = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);
                if (Options != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name);

                    // The cast expects a string value; GetValue returns the fallback when the name
                    // is absent.
                    strFileMask = (string)Options.GetValue("FileMask", strFileMask);
                    Options.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "FileMask = " + strFileMask);

                return strFileMask;
            }
            set
            {
                string strFileMask = value;

                // CreateSubKey opens the key writable, creating it first if it is missing.
                RegistryKey Options = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);

                Options.SetValue("FileMask", strFileMask, RegistryValueKind.String);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name + ", FileMask = " + strFileMask);
                Options.Close();
            }
        }

        private bool Button1
        {
            get
            {
                return m_bButton1;
            }
            set
            {
                m_bButton1 = value;
            }
        }

        private bool RegistryButton1
        {
            get
            {
                // The bool is carried as 1 or 0 so the DWord value and its fallback share one
                // type.
                int useCD = m_bButton1 ? 1 : 0;

                RegistryKey Options = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);
                if (Options != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name);

                    // The cast expects an integer value, as written by the setter with
                    // RegistryValueKind.DWord.
                    useCD = (int)Options.GetValue("useCD", useCD);
                    Options.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "useCD = " + useCD.ToString());

                // Finally, make the bool
                if (useCD > 0) return true; else return false;
            }
            set
            {
                // Any positive stored number reads back as true, e.g. 1 gives true and 0 gives
                // false.
                int useCD = value ? 1 : 0;

                RegistryKey Options = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);

                Options.SetValue("useCD", useCD, RegistryValueKind.DWord);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name + ", useCD = " + value.ToString());
                Options.Close();
            }
        }

        private bool Button2
        {
            get
            {
                return m_bButton2;
            }
            set
            {
                m_bButton2 = value;
            }
        }

        private bool RegistryButton2
        {
            get
            {
                // Same conversion as useCD, under the value name useDB.
                int useDB = m_bButton2 ? 1 : 0;

                RegistryKey Options = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);
                if (Options != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name);

                    useDB = (int)Options.GetValue("useDB", useDB);
                    Options.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "useDB = " + useDB.ToString());

                // Finally, make the bool
                if (useDB > 0) return true; else return false;
            }
            set
            {
                int useDB = value ? 1 : 0;

                RegistryKey Options = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);

                Options.SetValue("useDB", useDB, RegistryValueKind.DWord);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name + ", useDB = " + value.ToString());
                Options.Close();
            }
        }

        private bool Button3
        {
            get
            {
                return m_bButton3;
            }
            set
            {
                m_bButton3 = value;
            }
        }

        private bool RegistryButton3
        {
            get
            {
                // Same conversion as useCD, under the value name useDBoverwrite; its fallback
                // defaults to 1 because the third button starts checked.
                int useDBoverwrite = m_bButton3 ? 1 : 0;

                RegistryKey Options = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);
                if (Options != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name);

                    useDBoverwrite = (int)Options.GetValue("useDBoverwrite", useDBoverwrite);
                    Options.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "useDBoverwrite = " + useDBoverwrite.ToString());

                // Finally, make the bool
                if (useDBoverwrite > 0) return true; else return false;
            }
            set
            {
                int useDBoverwrite = value ? 1 : 0;

                RegistryKey Options = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey +
                    "\\" + m_cParent.ProgramName);

                // Stored as a DWord so the getter's integer cast matches what was written.
                Options.SetValue("useDBoverwrite", useDBoverwrite, RegistryValueKind.DWord);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + Options.Name + ", useDBoverwrite = " +
                    value.ToString());
                Options.Close();
            }
        }
        #endregion Properties
    }
}

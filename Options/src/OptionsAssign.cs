using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace Options
{
    /// <summary>
    /// Options page for the shell file type assignment. The flag goes into a static field at once,
    /// so the rest of the program sees it through Options.Assignment() before it is saved; the
    /// registry is written only on OK or Apply.
    /// </summary>
    internal class OptionsAssign : UserControl
    {
        // MessageHandler types
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);
        private MessageHandler m_OnMessage;

        public event MessageHandler OnMessage
        {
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
        private void FireMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            if (m_OnMessage != null)
            {
                m_OnMessage(sender, strMessage, bError, bNonRemovable);
            }
        }
        private void FireMessage(string strMessage, bool bError, params bool[] bNonRemovable)
        {
            FireMessage(this, strMessage, bError, bNonRemovable);
        }

        /// <summary>
        /// Shared with Options.Assignment().
        /// </summary>
        public static bool m_bShellFileTypes = false;

        /// <summary>
        /// Set by an edit on this page and cleared after a save.
        /// </summary>
        private bool bEnabled = false;
        private Options m_cParent = null;
        private OptionsDialog m_cChild = null;

        // Controls
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private CheckBox cbShellFileTypes;

        // Constructor

        internal OptionsAssign(OptionsDialog cChild, Options cParent, OptionsDialog.MessageHandler OnMessage)
        {
            m_cParent = cParent;    // Parent's Class Object
            m_cChild = cChild;      // Child's Class Object
            m_OnMessage += new MessageHandler(OnMessage);
            InitializeComponent();
            if (!DesignMode)    // Otherwise when the user edits the form in the form designer it produces an exception => not possible to edit!
                cOptionsAssignInitialize();
        }
        private void cOptionsAssignInitialize()
        {
            ShellFileTypes = RegistryShellFileTypes;

            cbShellFileTypes.Checked = ShellFileTypes;
        }

        // called from Options Dialog scheduling the setting/action of the appropriate controls/actions for this Page

        internal void cTabPageSelected()
        {
        }
        internal void cTabPageDeselected()
        {
        }

        /// <summary>
        /// Writes only when the page has been changed.
        /// </summary>
        internal void cTabPageSaveOptions()
        {
            if (bEnabled)
            {
                RegistryShellFileTypes = ShellFileTypes;

                bEnabled = false;
            }
        }

        // Controls

        private void cbShellFileTypes_Click(object sender, EventArgs e)
        {
            ShellFileTypes = cbShellFileTypes.Checked;
            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        // Data: member variables

        private bool ShellFileTypes
        {
            get
            {
                return m_bShellFileTypes;
            }
            set
            {
                m_bShellFileTypes = value;
            }
        }

        private bool RegistryShellFileTypes
        {
            get
            {
                // Stored as a DWORD: any positive value reads as true, while 0 or a missing value
                // reads as false.
                int nShellFileTypes = 0; // default

                RegistryKey cKey = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + @"\" + m_cParent.ProgramName);
                if (cKey != null)   // If "calling the key" was successfull, read the values
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, @"Key " + cKey.Name);
                    nShellFileTypes = (int)cKey.GetValue(@"ShellFileTypes", 0);
                    cKey.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, @"ShellFileTypes = " + nShellFileTypes.ToString());
                if (nShellFileTypes > 0) return true;    // 1 == true
                else return false;
            }
            set
            {
                RegistryKey cKey = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + @"\" + m_cParent.ProgramName);
                // Write values
                cKey.SetValue(@"ShellFileTypes", value ? 1 : 0, RegistryValueKind.DWord);
                OptionsTrace.writeTrace(OptionsTrace.debug, @"Key " + cKey.Name + @", ShellFileTypes = " + value.ToString());
                cKey.Close();
            }
        }

        // Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsAssign));
            groupBox1 = new GroupBox();
            cbShellFileTypes = new CheckBox();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(cbShellFileTypes);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // cbShellFileTypes
            // 
            resources.ApplyResources(cbShellFileTypes, "cbShellFileTypes");
            cbShellFileTypes.Name = "cbShellFileTypes";
            cbShellFileTypes.UseVisualStyleBackColor = true;
            cbShellFileTypes.Click += new EventHandler(cbShellFileTypes_Click);
            // 
            // OptionsAssign
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox1);
            Name = "OptionsAssign";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

    } // end of OptionsAssign class

} // end of Options namespace

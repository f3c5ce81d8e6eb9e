/*
 * Provides the thumbnail options page: a slider for thumbnail size and a checkbox for including
 * subfolders, both kept in static fields that Options exposes to the rest of the program. On
 * construction, the page loads both values from the current user's registry key built from the
 * parent's RegistryKey and ProgramName, then positions the controls. User changes update the
 * static fields at once, enable the dialog's Apply button and set a dirty flag.
 * cTabPageSaveOptions writes the values to the registry only when that flag is set. Mouse handlers
 * show the current slider value in a tooltip while dragging.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace Options
{
    internal class OptionsThumbs : UserControl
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
        /// Static so Options.ThumbSize() can read it without an instance. It holds 1 until a page
        /// instance loads the registry value.
        /// </summary>
        public static int m_nThumbSize = 1;
        /// <summary>
        /// Read through Options.IncludeSubFolder(), and false until loaded.
        /// </summary>
        public static bool m_bIncludeSubFolder = false;

        /// <summary>
        /// Dirty flag: set by either control handler and cleared after a save, so Apply writes only
        /// when something changed.
        /// </summary>
        private bool bEnabled = false;
        private Options m_cParent = null;
        private OptionsDialog m_cChild = null;

        /// <summary>
        /// Not part of the components container, so Dispose releases it explicitly.
        /// </summary>
        private ToolTip m_ToolTip = new ToolTip();
        /// <summary>
        /// True from a mouse press on the slider until release, leave, or the cursor moving outside
        /// it. It gates whether moves refresh the tooltip.
        /// </summary>
        private bool m_bMouseDown = false;

        // Controls
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox4;
        private CheckBox cbIncludeSubfolder;
        private GroupBox groupBox3;
        private TrackBar tbThumbnailSize;

        // Constructor

        internal OptionsThumbs(OptionsDialog cChild, Options cParent, OptionsDialog.MessageHandler OnMessage)
        {
            // The parent supplies the registry path and the child supplies the Apply button, so
            // both must be set before any registry access or control event.
            m_cParent = cParent;    // Parent's Class Object
            m_cChild = cChild;      // Child's Class Object
            m_OnMessage += new MessageHandler(OnMessage);
            // The controls must exist before cOptionsThumbsInitialize writes to them.
            InitializeComponent();
            if (!DesignMode)    // Otherwise when the user edits the form in the form designer it produces an exception => not possible to edit!
                cOptionsThumbsInitialize();
        }
        private void cOptionsThumbsInitialize()
        {
            // Reading from the registry replaces whatever the static fields held, including
            // unsaved changes from an earlier page instance.
            ThumbSize = RegistryThumbSize;
            IncludeSubFolder = RegistryIncludeSubFolder;

            // Setting Value throws if the stored size lies outside the slider's Minimum (1) to
            // Maximum range, so the registry must hold an in-range number.
            tbThumbnailSize.Value = ThumbSize;          // Set TrackBar to desired Position
            cbIncludeSubfolder.Checked = IncludeSubFolder;
        }

        // called from Options Dialog scheduling the setting/action of the appropriate controls/actions for this Page

        internal void cTabPageSelected()
        {
        }
        /// <summary>
        /// Selecting and deselecting the tab need no work on this page.
        /// </summary>
        internal void cTabPageDeselected()
        {
        }

        /// <summary>
        /// Called by the dialog on save. Clearing the flag afterwards means a second save without
        /// new changes writes nothing.
        /// </summary>
        internal void cTabPageSaveOptions()
        {
            if (bEnabled)
            {
                RegistryThumbSize = ThumbSize;
                RegistryIncludeSubFolder = IncludeSubFolder;

                bEnabled = false;
            }
        }

        // Controls

        private void tbThumbnailSize_Scroll(object sender, EventArgs e)
        {
            // Fires for both keyboard and mouse moves, updating the shared static value before it
            // is saved.
            ThumbSize = tbThumbnailSize.Value;
            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        /// <summary>
        /// Click is raised after the checkbox toggles, so Checked already holds the new state.
        /// </summary>
        private void cbIncludeSubfolder_Click(object sender, EventArgs e)
        {
            IncludeSubFolder = cbIncludeSubfolder.Checked;
            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        // Data: member variables

        private int ThumbSize
        {
            get
            {
                return m_nThumbSize;
            }
            set
            {
                m_nThumbSize = value;
            }
        }
        private int RegistryThumbSize
        {
            get
            {
                int nThumbSize = 1; // default

                // OpenSubKey opens the key read-only and returns null if the key is missing, in
                // which case the default of 1 is kept.
                RegistryKey cKey = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + @"\" + m_cParent.ProgramName);
                if (cKey != null)   // If "calling the key" was successfull, read the values
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, @"Key " + cKey.Name);
                    // A missing value yields 1. A value stored as something other than a DWord
                    // makes the int cast throw.
                    nThumbSize = (int)cKey.GetValue(@"ThumbSize", 1);
                    cKey.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, @"ThumbSize = " + nThumbSize.ToString());
                return nThumbSize;
            }
            set
            {
                int nThumbSize = value;
                
                // CreateSubKey opens the key for writing and creates it first if it does not
                // exist.
                RegistryKey cKey = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + @"\" + m_cParent.ProgramName);
                // Write values
                cKey.SetValue(@"ThumbSize", nThumbSize, RegistryValueKind.DWord);
                
                OptionsTrace.writeTrace(OptionsTrace.debug, @"Key " + cKey.Name + @", ThumbSize = " + nThumbSize.ToString());
                cKey.Close();
            }
        }

        private bool IncludeSubFolder
        {
            get
            {
                return m_bIncludeSubFolder;
            }
            set
            {
                m_bIncludeSubFolder = value;
            }
        }

        private bool RegistryIncludeSubFolder
        {
            get
            {
                // Default used when the key is absent. A missing value also falls back to 0,
                // meaning false.
                int nIncludeSubFolder = 0; // default

                RegistryKey cKey = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + @"\" + m_cParent.ProgramName);
                if (cKey != null)   // If "calling the key" was successfull, read the values
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, @"Key " + cKey.Name);
                    nIncludeSubFolder = (int)cKey.GetValue(@"IncludeSubFolder", 0);
                    cKey.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, @"IncludeSubFolder = " + nIncludeSubFolder.ToString());
                // Any positive number counts as true, so 1 or 5 gives true, while 0 or a negative
                // number gives false.
                if (nIncludeSubFolder > 0) return true;    // 1 == true
                else return false;
            }
            set
            {
                // The bool is stored as a DWord, so true becomes 1 and false becomes 0, which the
                // getter reads back correctly.
                RegistryKey cKey = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + @"\" + m_cParent.ProgramName);
                // Write values
                cKey.SetValue(@"IncludeSubFolder", value, RegistryValueKind.DWord);
                OptionsTrace.writeTrace(OptionsTrace.debug, @"Key " + cKey.Name + @", IncludeSubFolder = " + value.ToString());
                cKey.Close();
            }
        }

        // Make Thumbnail Size value visible

        private void tbThumbnailSize_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the value as soon as the button is pressed, before any movement.
            m_bMouseDown = true;
            m_ToolTip.Active = true;

            string s = tbThumbnailSize.Value.ToString();
            // Places the tip at the cursor's X position, 10 pixels above the slider, and hides it
            // after 5000 ms.
            m_ToolTip.Show(s, tbThumbnailSize, e.Location.X, -10, 5000);
        }

        private void tbThumbnailSize_MouseLeave(object sender, EventArgs e)
        {
            // Deactivating the tooltip hides it when the cursor leaves, even mid-drag.
            m_bMouseDown = false;
            m_ToolTip.Active = false;
        }

        private void tbThumbnailSize_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bMouseDown)
            {
                string s = tbThumbnailSize.Value.ToString();
                m_ToolTip.Show(s, tbThumbnailSize, e.Location.X, -10, 5000);
                // While dragging, move events can report points outside the slider. This check
                // ends the tooltip display when that happens.
                if (!tbThumbnailSize.ClientRectangle.Contains(e.Location))  // Cursor outside tbThumbnailSize
                {
                    m_bMouseDown = false;
                    m_ToolTip.Active = false;
                }
            }
        }

        private void tbThumbnailSize_MouseUp(object sender, MouseEventArgs e)
        {
            // Only stops further updates. An active tooltip stays visible until its timeout or a
            // mouse leave.
            m_bMouseDown = false;
        }

        // Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The tooltip is disposed separately because it was created outside the components
            // container.
            if (disposing)
            {
                m_ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        // Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsThumbs));
            groupBox4 = new GroupBox();
            cbIncludeSubfolder = new CheckBox();
            groupBox3 = new GroupBox();
            tbThumbnailSize = new TrackBar();
            groupBox4.SuspendLayout();
            groupBox3.SuspendLayout();
            ((ISupportInitialize)tbThumbnailSize).BeginInit();
            SuspendLayout();
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(cbIncludeSubfolder);
            resources.ApplyResources(groupBox4, "groupBox4");
            groupBox4.Name = "groupBox4";
            groupBox4.TabStop = false;
            // 
            // cbIncludeSubfolder
            // 
            resources.ApplyResources(cbIncludeSubfolder, "cbIncludeSubfolder");
            cbIncludeSubfolder.Name = "cbIncludeSubfolder";
            cbIncludeSubfolder.UseVisualStyleBackColor = true;
            cbIncludeSubfolder.Click += new EventHandler(cbIncludeSubfolder_Click);
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(tbThumbnailSize);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // tbThumbnailSize
            // 
            tbThumbnailSize.BackColor = SystemColors.Control;
            resources.ApplyResources(tbThumbnailSize, "tbThumbnailSize");
            tbThumbnailSize.LargeChange = 1;
            tbThumbnailSize.Minimum = 1;
            tbThumbnailSize.Name = "tbThumbnailSize";
            tbThumbnailSize.Value = 1;
            tbThumbnailSize.MouseLeave += new EventHandler(tbThumbnailSize_MouseLeave);
            tbThumbnailSize.Scroll += new EventHandler(tbThumbnailSize_Scroll);
            tbThumbnailSize.MouseDown += new MouseEventHandler(tbThumbnailSize_MouseDown);
            tbThumbnailSize.MouseUp += new MouseEventHandler(tbThumbnailSize_MouseUp);
            tbThumbnailSize.MouseMove += new MouseEventHandler(tbThumbnailSize_MouseMove);
            // 
            // OptionsThumbs
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox4);
            Controls.Add(groupBox3);
            Name = "OptionsThumbs";
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ((ISupportInitialize)tbThumbnailSize).EndInit();
            ResumeLayout(false);
        }

    } // end of Options class

} // end of Options namespace

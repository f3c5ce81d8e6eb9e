/*
 * Lets the user pick a music folder on an options page and keeps it in the current user's
 * registry. The constructor sets up the controls, then takes the stored value when the program's
 * key exists and shows it in the label. The folder button updates the path and the label, enables
 * the dialog's Apply button and marks the page changed. cTabPageSaveOptions writes the path back
 * only when that mark is set, then clears it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Microsoft.Win32;

namespace Options
{
    class OptionsMusic : UserControl
    {
        //Register OnMessage-Event
        public delegate void MessageHandler(object sender, String strMessage, bool bError, params bool[] bNonRemovable);
        /// <summary>
        /// Raised through FireMessage; the constructor subscribes the handler that the dialog
        /// passes in.
        /// </summary>
        public event MessageHandler OnMessage;
        /// <summary>
        /// Set by a folder choice and cleared once saved, so an Apply without a change writes
        /// nothing.
        /// </summary>
        private bool bEnabled = false;

        #region Events

        #region FireMessage
        /// <summary>
        /// Raises OnMessage only when a handler is subscribed; the flags go on as one array, which
        /// is empty when none are given.
        /// </summary>
        private void FireMessage(object sender, String strMessage, bool bError, params bool[] bNonRemovable)
        {
            if (OnMessage != null)
            {
                OnMessage(sender, strMessage, bError, bNonRemovable);
            }
        } // FireMessage(object, String, boolean, boolean)
        private void FireMessage(String strMessage, bool bError, params bool[] bNonRemovable)
        {
            FireMessage(this, strMessage, bError, bNonRemovable);
        } // FireMessage(String, boolean, boolean)
        #endregion FireMessage
        #endregion Events
        private IContainer components = null;

        #region Code
        #region Initialization

        /// <summary>
        /// The dialog's handler is wrapped in this class's delegate, so both must share one
        /// signature. InitializeComponent must run before cOptionsMusicInitialize, which writes to
        /// lblDirectoryMusic.
        /// </summary>
        internal OptionsMusic(OptionsDialog cChild, Options cParent, OptionsDialog.MessageHandler OnMessage)
        {
            m_cParent = cParent;
            m_cChild = cChild;
            this.OnMessage += new MessageHandler(OnMessage);
            InitializeComponent();
            if (m_strMusicPath == "") {
                m_strMusicPath = Path.GetTempPath().TrimEnd('\\');
            } else {
                m_strMusicPath = cCommon.GetSpecialFolderPath(CSIDL.CSIDL_MYMUSIC).TrimEnd('\\');
            }
            // Nur einmal Optionen holen
            if (!DesignMode) cOptionsMusicInitialize();
        } // Options() // Constructor
        /// <summary>
        /// The registry value wins when present; otherwise the path already held in m_strMusicPath
        /// stays.
        /// </summary>
        private void cOptionsMusicInitialize()
        {
            MusicPath = RegistryMusicPath;
            lblDirectoryMusic.Text = MusicPath;
        }
        #endregion Initialization
        #region Interface to OptionsDialog

        internal void cTabPageSelected()
        {
        }
        internal void cTabPageDeselected()
        {
        }
        internal void cTabPageSaveOptions()
        {
            if (bEnabled)
            {
                RegistryMusicPath = MusicPath;
                bEnabled = false;
            }
        }
        #endregion Interface to OptionsDialog

        #region Eventhandling

        /// <summary>
        /// After Cancel, SelectedPath keeps the preset value, so the path stays as it was while the
        /// page is still marked changed.
        /// </summary>
        private void btnSelectMusicDirectory_Click(object sender, EventArgs e)
        {
            fbd.SelectedPath = MusicPath;
            fbd.ShowDialog();
            MusicPath = fbd.SelectedPath;
            lblDirectoryMusic.Text = MusicPath;
            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        #endregion Eventhandling

        #region Properties

        private string MusicPath
        {
            get
            {
                return m_strMusicPath;
            }

            set
            {
                m_strMusicPath = value;
            }
        }
        /// <summary>
        /// Uses the value MusicPath in the current user's key named by the parent's RegistryKey and
        /// ProgramName, the same key OptionsTrace uses. Trailing backslashes are trimmed on both
        /// read and write, so "D:\Music\" becomes "D:\Music". A missing key or value yields
        /// m_strMusicPath, and the setter creates the key if needed.
        /// </summary>
        private string RegistryMusicPath
        {
            get
            {
                string strMusicPath = m_strMusicPath;
                // Wert aus der Registry holen
                RegistryKey cRegistryKey = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                if (cRegistryKey != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + cRegistryKey.Name);
                    strMusicPath = (string)cRegistryKey.GetValue("MusicPath", strMusicPath);
                    strMusicPath = strMusicPath.TrimEnd('\\');
                    cRegistryKey.Close(); // RegistryKey
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "MusicPath = " + strMusicPath);
                return strMusicPath;
            }

            set
            {
                string strMusicPath = value;
                strMusicPath = strMusicPath.TrimEnd('\\');
                RegistryKey cRegistryKey = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                cRegistryKey.SetValue("MusicPath", strMusicPath, RegistryValueKind.String);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + cRegistryKey.Name + ", MusicPath = " + strMusicPath);
                cRegistryKey.Close(); // RegistryKey
            }
        }
        #endregion Properties
        #endregion Code
        #region Variables
        // Private Variables
        private OptionsDialog m_cChild;
        private Options m_cParent;
        /// <summary>
        /// Static, so every instance shares one path; it starts as the My Music folder without a
        /// trailing backslash.
        /// </summary>
        public static string m_strMusicPath = cCommon.GetSpecialFolderPath(CSIDL.CSIDL_MYMUSIC).TrimEnd('\\');
        private FolderBrowserDialog fbd;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lblDirectoryMusic;
        private System.Windows.Forms.Button btnSelectMusicDirectory;
        #endregion Variables

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the group box, label and button, takes their text and layout from the class
        /// resources by name, and wires Click to btnSelectMusicDirectory_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsMusic));
            this.fbd = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblDirectoryMusic = new System.Windows.Forms.Label();
            this.btnSelectMusicDirectory = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // fbd
            // 
            resources.ApplyResources(this.fbd, "fbd");
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.lblDirectoryMusic);
            this.groupBox3.Controls.Add(this.btnSelectMusicDirectory);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // lblDirectoryMusic
            // 
            resources.ApplyResources(this.lblDirectoryMusic, "lblDirectoryMusic");
            this.lblDirectoryMusic.AutoEllipsis = true;
            this.lblDirectoryMusic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDirectoryMusic.Name = "lblDirectoryMusic";
            // 
            // btnSelectMusicDirectory
            // 
            resources.ApplyResources(this.btnSelectMusicDirectory, "btnSelectMusicDirectory");
            this.btnSelectMusicDirectory.Name = "btnSelectMusicDirectory";
            this.btnSelectMusicDirectory.UseVisualStyleBackColor = true;
            this.btnSelectMusicDirectory.Click += new System.EventHandler(this.btnSelectMusicDirectory_Click);
            // 
            // OptionsMusic
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Name = "OptionsMusic";
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        } // InitializeComponent()
    } // Class OptionsMusic
} // Namespace Options

/*
 * Runs tracing for the whole program: an options page sets the level and folder, which are stored
 * in the current user's registry, and static writeTrace methods let any code log. The level and
 * folder live in static fields, so writeTrace always filters by the level the page last set. On
 * construction both stored values are read, and when the level is above Off, initTrace adds an
 * OptionsTraceListener that writes to a new file and logs a header. Changes mark the page changed,
 * and cTabPageSaveOptions stores them and closes, reopens or annotates the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;
using System.IO;

using System.Diagnostics;

// WinFormM passes OptionsTrace.debug to writeTrace.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("WinFormM")]

namespace Options
{
    class OptionsTrace : UserControl
    {
        /// <summary>
        /// Trace level of the debug messages that the pages and WinFormM write (TraceLevel.Verbose).
        /// </summary>
        public const int debug = 4;
        private IContainer components = null;

        //Register OnMessage-Event
        public delegate void MessageHandler(object sender, String strMessage, bool bError, params bool[] bNonRemovable);
        /// <summary>
        /// Raised through FireMessage; btnDeleteFiles_Click uses it to report its outcome to the
        /// dialog's handler.
        /// </summary>
        public event MessageHandler OnMessage;
        /// <summary>
        /// Set by a level or folder change and cleared after the registry write.
        /// </summary>
        private bool bEnabled = false;

        #region Events

        #region FireMessage
        /// <summary>
        /// Raises OnMessage only when a handler is subscribed; the flags array goes on unchanged
        /// and is empty when none are given.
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

        #region Code
        #region Initialization

        /// <summary>
        /// InitializeComponent must run first because cOptionsTraceInitialize fills cmbLevel and
        /// lblDirectory. The dialog's handler is wrapped in this class's delegate, so the
        /// signatures must match.
        /// </summary>
        internal OptionsTrace(OptionsDialog cChild, Options cParent, OptionsDialog.MessageHandler OnMessage)
        {
            m_cParent = cParent;
            m_cChild = cChild;
            this.OnMessage += new MessageHandler(OnMessage);
            InitializeComponent();
            // Nur einmal Optionen holen
            if (!DesignMode) cOptionsTraceInitialize();
        } // Options() // Constructor
        /// <summary>
        /// The stored level is set first, so the debug lines inside RegistryTracePath are already
        /// filtered by it. The file listener is added last. The combo's five items map index to
        /// level: 0 Off, 1 Error, 2 Warning, 3 Info, 4 Verbose.
        /// </summary>
        private void cOptionsTraceInitialize()
        {
            TraceLevel = this.RegistryTraceLevel;
            TracePath = RegistryTracePath;
            cmbLevel.SelectedIndex = (int) TraceLevel;
            lblDirectory.Text = TracePath;
            if (TraceLevel > TraceLevel.Off) initTrace();
        }
        #endregion Initialization

        #region Other
        #region Interface to OptionsDialog

        internal void cTabPageSelected()
        {
        }
        internal void cTabPageDeselected()
        {
        }
        /// <summary>
        /// Registry is written only after a user change, but the listener is always resynced with
        /// the current level, even on an unchanged Apply. A new folder ends the file in the old
        /// one, so that initTrace opens the next file in the new folder.
        /// </summary>
        internal void cTabPageSaveOptions()
        {
            if (bEnabled) {
                // This compares against the stored folder, so it must run before RegistryTracePath
                // is overwritten. The later initTrace then sees one listener and opens a file in
                // the new folder.
                if (TracePath != RegistryTracePath) termTrace();
                RegistryTraceLevel = TraceLevel;
                RegistryTracePath = TracePath;
                bEnabled = false;
            }
            if (TraceLevel == TraceLevel.Off) termTrace();
            // While the file listener is still present, this only logs the level through
            // initTraceS; after termTrace it opens a new file.
            if (TraceLevel > TraceLevel.Off) initTrace();
        }
        #endregion Interface to OptionsDialog

        #region Trace
        /// <summary>
        /// A listener count of exactly one is taken as the default listener alone, meaning no trace
        /// file yet. A larger count only logs the level, and zero does nothing. For example,
        /// program name App on thread 10 gives App_Trace_, then the time as yyyyMMdd_HHmmss, then
        /// _000A.txt.
        /// </summary>
        private void initTrace()
        {
            if (TraceLevel > TraceLevel.Off)
            {
                if (Trace.Listeners.Count == 1)
                {
                    String strTime = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    String strThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString("X4");
                    String strFile = m_cParent.ProgramName + "_Trace_" + strTime + "_" + strThreadId + ".txt";
                    // FileMode.Create replaces a file of the same name; FileShare.Read lets others
                    // read it while it is written.
                    FileStream fileTrace = new FileStream(TracePath + "\\" + strFile, FileMode.Create, FileAccess.Write, FileShare.Read);
                    OptionsTraceListener listener = new OptionsTraceListener(fileTrace, m_cParent.ProgramName);
                    // Each line reaches the file at once rather than waiting for Close.
                    Trace.AutoFlush = true;
                    Trace.Listeners.Add(listener);
                    initTraceW();
                }
                else if (Trace.Listeners.Count > 1)
                {
                    initTraceS();
                }
            }
        } // initTrace()
        /// <summary>
        /// The last line is written before removal so the file records the switch to Off; removal
        /// is by name, which is the program name given to the listener, and closes its file.
        /// </summary>
        private void termTrace()
        {
            writeTrace(TraceLevel, "TraceLevel set to " + (int) TraceLevel);
            TraceListener listener = Trace.Listeners[m_cParent.ProgramName];
            Trace.Listeners.Remove(m_cParent.ProgramName);
            if (listener != null) listener.Close();
        } // termTrace()
        private void initTraceS()
        {
            if (TraceLevel > TraceLevel.Off)
            {
                writeTrace(TraceLevel, "TraceLevel set to " + (int) TraceLevel);
            }
        } // initTraceS()
        /// <summary>
        /// Writes the header of a new file: the level, the OS version, then a %name%, a tab and a
        /// path for each special folder, ending with the trace and temp folders. Each line uses the
        /// current level, so all pass writeTrace's filter.
        /// </summary>
        private void initTraceW()
        {
            if (TraceLevel > TraceLevel.Off)
            {
                writeTrace(TraceLevel, "TraceLevel set to " + (int) TraceLevel);
                writeTrace(TraceLevel, Environment.OSVersion.ToString());
                writeTrace(TraceLevel, "%" + Environment.SpecialFolder.System + "%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_SYSTEM));
                writeTrace(TraceLevel, "%Windows%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_WINDOWS));
                writeTrace(TraceLevel, "%" + Environment.SpecialFolder.CommonProgramFiles + "%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_PROGRAM_FILES_COMMON));
                writeTrace(TraceLevel, "%" + Environment.SpecialFolder.ProgramFiles + "%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_PROGRAM_FILES));
                writeTrace(TraceLevel, "%" + Environment.SpecialFolder.ApplicationData + "%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_APPDATA));
                writeTrace(TraceLevel, "%" + Environment.SpecialFolder.LocalApplicationData + "%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_LOCAL_APPDATA));
                writeTrace(TraceLevel, "%" + Environment.SpecialFolder.Personal + "%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_PERSONAL));
                writeTrace(TraceLevel, "%" + Environment.SpecialFolder.Desktop + "%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_DESKTOP));
                writeTrace(TraceLevel, "%" + Environment.SpecialFolder.Templates + "%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_TEMPLATES));
                writeTrace(TraceLevel, "%" + Environment.SpecialFolder.CommonApplicationData + "%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_COMMON_APPDATA));
                writeTrace(TraceLevel, "%CommonPersonal%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_COMMON_DOCUMENTS));
                writeTrace(TraceLevel, "%CommonDesktop%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_COMMON_DESKTOPDIRECTORY));
                writeTrace(TraceLevel, "%CommonTemplates%\t" + cCommon.GetSpecialFolderPath(CSIDL.CSIDL_COMMON_TEMPLATES));
                writeTrace(TraceLevel, "%TracePath%\t" + TracePath);
                writeTrace(TraceLevel, "%Temp%\t" + Path.GetTempPath());
            }
        } // initTraceW()

        /// <summary>
        /// Writes only when nLevel is at or below the current level. With Warning (2) set, Error
        /// (1) lines go out and debug (4) lines are dropped. The level number becomes the Trace
        /// category, which OptionsTraceListener puts in each line's prefix. A newline is appended
        /// because Trace.Write adds none.
        /// </summary>
        public static void writeTrace(TraceLevel nLevel, String message)
        {
            if (nLevel <= TraceLevel)
            {
                Trace.Write(message + Environment.NewLine, ((int) nLevel).ToString());
            }
        } // writeTrace(TraceLevel, String
        /// <summary>
        /// Int overload, used by callers such as WinFormM that pass the debug constant; it applies
        /// the same filter to the numeric level.
        /// </summary>
        public static void writeTrace(int nLevel, String message)
        {
            if (nLevel <= (int) TraceLevel)
            {
                Trace.Write(message + Environment.NewLine, nLevel.ToString());
            }
        } // writeTrace(int, String)
        #endregion Trace

        #region Eventhandling

        /// <summary>
        /// Passes the wildcard pattern ProgramName_Trace_*.txt in the trace folder to
        /// cCommon.SendToRecycler. On success it reports the pattern as a normal message, otherwise
        /// the resource error text.
        /// </summary>
        private void btnDeleteFiles_Click(object sender, EventArgs e)
        {
            String strFile = TracePath + "\\" + m_cParent.ProgramName + "_Trace_*.txt";
            if (cCommon.SendToRecycler(Handle, strFile, false, false))
            {
                FireMessage(strFile, false);
            }
            else
            {
                FireMessage(Resourcen.strUnableToDeleteFiles, true);
            }
        } // btnDeleteFiles_Click()

        /// <summary>
        /// After Cancel, SelectedPath keeps the preset value, so the folder is unchanged while the
        /// page is still marked changed; a new folder takes effect only on save.
        /// </summary>
        private void btnSelectDirectory_Click(object sender, EventArgs e)
        {
            fbd.SelectedPath = TracePath;
            fbd.ShowDialog();
            TracePath = fbd.SelectedPath;
            lblDirectory.Text = TracePath;
            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }

        /// <summary>
        /// Setting the static level changes writeTrace filtering at once, while the registry and
        /// the listener follow only on save.
        /// </summary>
        private void cmbLevel_SelectionChangeCommitted(object sender, EventArgs e)
        {
            TraceLevel = (TraceLevel) cmbLevel.SelectedIndex;
            m_cChild.btnApply.Enabled = true;
            bEnabled = true;
        }
        #endregion Eventhandling

        #region Properties

        /// <summary>
        /// Static wrapper over m_nLevel so that the static writeTrace methods can filter without an
        /// instance.
        /// </summary>
        private static TraceLevel TraceLevel
        {
            get
            {
                return (TraceLevel) m_nLevel;
            }

            set
            {
                m_nLevel = (int) value;
            }
        }
        /// <summary>
        /// Stored as a DWORD named TraceLevel in the key built from the parent's RegistryKey and
        /// ProgramName; a missing key or value yields the current level.
        /// </summary>
        private TraceLevel RegistryTraceLevel
        {
            get
            {
                int nLevel = m_nLevel;
                // Wert aus der Registry holen
                RegistryKey cRegistryKey = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                if (cRegistryKey != null)
                {
                    writeTrace(debug, "Key " + cRegistryKey.Name);
                    nLevel = (int) cRegistryKey.GetValue("TraceLevel", nLevel);
                    cRegistryKey.Close(); // RegistryKey
                }
                writeTrace(debug, "TraceLevel = " + nLevel);
                return (TraceLevel) nLevel;
            }

            set
            {
                RegistryKey cRegistryKey = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                cRegistryKey.SetValue("TraceLevel", value, RegistryValueKind.DWord);
                writeTrace(debug, "Key " + cRegistryKey.Name + ", TraceLevel = " + value);
                cRegistryKey.Close(); // RegistryKey
            }
        }
        private string TracePath
        {
            get
            {
                return m_strPath;
            }

            set
            {
                m_strPath = value;
            }
        }
        /// <summary>
        /// Stored as TracePath in the same key, with trailing backslashes trimmed on read and
        /// write, so "C:\Logs\" becomes "C:\Logs" before file names are appended after a backslash.
        /// A missing key or value yields the current TracePath.
        /// </summary>
        private string RegistryTracePath
        {
            get
            {
                String strTracePath = TracePath;
                // Wert aus der Registry holen
                RegistryKey cRegistryKey = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                if (cRegistryKey != null)
                {
                    writeTrace(debug, "Key " + cRegistryKey.Name);
                    strTracePath = (String) cRegistryKey.GetValue("TracePath", strTracePath);
                    strTracePath = strTracePath.TrimEnd('\\');
                    cRegistryKey.Close(); // RegistryKey
                }
                writeTrace(debug, "TracePath = " + strTracePath);
                return strTracePath;
            }

            set
            {
                String strTracePath = value;
                strTracePath = strTracePath.TrimEnd('\\');
                RegistryKey cRegistryKey = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                cRegistryKey.SetValue("TracePath", strTracePath, RegistryValueKind.String);
                writeTrace(debug, "Key " + cRegistryKey.Name + ", TracePath = " + strTracePath);
                cRegistryKey.Close(); // RegistryKey
            }
        }
        #endregion Properties
        #endregion Other
        #endregion Code

        #region Variables
        // Private Variables
        private OptionsDialog m_cChild;
        private Options m_cParent;
        /// <summary>
        /// Static and shared with writeTrace; it starts at 0 (Off), so nothing is traced until a
        /// stored or chosen level is set.
        /// </summary>
        public static int m_nLevel = 0;
        /// <summary>
        /// Default trace folder: the temp folder without its trailing backslash.
        /// </summary>
        public static String m_strPath = Path.GetTempPath().TrimEnd('\\');
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblDirectory;
        private System.Windows.Forms.Button btnSelectDirectory;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnDeleteFiles;
        private System.Windows.Forms.ComboBox cmbLevel;
        private FolderBrowserDialog fbd;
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
        /// Builds the controls with their text and layout from resources. The level combo is a
        /// DropDownList, so only its five resource items can be chosen, in index order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsTrace));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblDirectory = new System.Windows.Forms.Label();
            this.btnSelectDirectory = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnDeleteFiles = new System.Windows.Forms.Button();
            this.cmbLevel = new System.Windows.Forms.ComboBox();
            this.fbd = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.lblDirectory);
            this.groupBox2.Controls.Add(this.btnSelectDirectory);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblDirectory
            // 
            resources.ApplyResources(this.lblDirectory, "lblDirectory");
            this.lblDirectory.AutoEllipsis = true;
            this.lblDirectory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDirectory.Name = "lblDirectory";
            // 
            // btnSelectDirectory
            // 
            resources.ApplyResources(this.btnSelectDirectory, "btnSelectDirectory");
            this.btnSelectDirectory.Name = "btnSelectDirectory";
            this.btnSelectDirectory.UseVisualStyleBackColor = true;
            this.btnSelectDirectory.Click += new System.EventHandler(this.btnSelectDirectory_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btnDeleteFiles);
            this.groupBox1.Controls.Add(this.cmbLevel);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnDeleteFiles
            // 
            resources.ApplyResources(this.btnDeleteFiles, "btnDeleteFiles");
            this.btnDeleteFiles.Name = "btnDeleteFiles";
            this.btnDeleteFiles.UseVisualStyleBackColor = true;
            this.btnDeleteFiles.Click += new System.EventHandler(this.btnDeleteFiles_Click);
            // 
            // cmbLevel
            // 
            resources.ApplyResources(this.cmbLevel, "cmbLevel");
            this.cmbLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLevel.Items.AddRange(new object[] {
            resources.GetString("cmbLevel.Items"),
            resources.GetString("cmbLevel.Items1"),
            resources.GetString("cmbLevel.Items2"),
            resources.GetString("cmbLevel.Items3"),
            resources.GetString("cmbLevel.Items4")});
            this.cmbLevel.Name = "cmbLevel";
            this.cmbLevel.SelectionChangeCommitted += new System.EventHandler(this.cmbLevel_SelectionChangeCommitted);
            // 
            // fbd
            // 
            resources.ApplyResources(this.fbd, "fbd");
            // 
            // OptionsTrace
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "OptionsTrace";
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        } // InitializeComponent()
    } // class OptionsTrace
} // namespace Options

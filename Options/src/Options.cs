/*
 * Exposes one application's option settings through a designer-visible component that other code
 * queries through static methods. The instance holds the registry location that the option pages
 * combine into a current-user key (by default "Software\Local Applications\<program name>"), plus
 * a message callback that it passes on when it builds the options dialog for a menu item. Each
 * static accessor forwards to a static field or method of one option page class: trace,
 * thumbnails, assignment, file masks, music, character table, and two databases. Values therefore
 * reflect whatever those page classes last loaded or changed, with no caching here.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;

namespace Options
{
    /// <summary>
    /// Marks the component as one that can be placed from the designer toolbox onto a form.
    /// </summary>
    [ToolboxItem(true)]
    public class Options : Component
    { 
        // Registry Paths
        private static string _strRegistryKey = @"Software\Local Applications";
        /// <summary>
        /// Taken from the running executable's file name without its extension, so
        /// "C:\Apps\Player.exe" yields "Player" and the default key becomes "Software\Local
        /// Applications\Player".
        /// </summary>
        private static string _strProgramName = Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
        // MessageHandler types
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);
        /// <summary>
        /// This invocation list is changed only through the OnMessage accessors or the menu
        /// constructor.
        /// </summary>
        private MessageHandler m_OnMessage;
        /// <summary>
        /// Stays null unless the menu constructor received a menu item.
        /// </summary>
        private OptionsDialog cOptionsDlg;

        /// <summary>
        /// The accessors are marked Synchronized, so adding or removing a handler locks on this
        /// instance and parallel subscriptions cannot lose each other.
        /// </summary>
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
        /// <summary>
        /// Skips the call when no handler is attached, so firing without subscribers is harmless.
        /// The flags array is passed through unchanged.
        /// </summary>
        private void FireMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            if (m_OnMessage != null)
            {
                m_OnMessage(sender, strMessage, bError, bNonRemovable);
            }
        }
        /// <summary>
        /// Uses this component as the sender.
        /// </summary>
        private void FireMessage(string strMessage, bool bError, params bool[] bNonRemovable)
        {
            FireMessage(this, strMessage, bError, bNonRemovable);
        }

        // ------------------------------------------------------------------
        // Dispose
        // ------------------------------------------------------------------ 
        protected override void Dispose(bool disposing)
        {
            // Only the menu constructor calls InitializeComponent, so components can still be null
            // here and is guarded.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // ------------------------------------------------------------------
        // Component Designer generated code
        // ------------------------------------------------------------------ 
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        // ------------------------------------------------------------------
        // variables
        // ------------------------------------------------------------------
        private System.ComponentModel.IContainer components = null;

        // ------------------------------------------------------------------
        // ctors
        // ------------------------------------------------------------------
        public Options()
        {
        }
        /// <summary>
        /// Registers the component with the container so it is disposed together with it. A null
        /// container throws.
        /// </summary>
        public Options(System.ComponentModel.IContainer container)
            : this()
        {
            container.Add(this);
        }
        /// <summary>
        /// Builds the container, subscribes the caller's handler, and creates the options dialog
        /// only when a menu item is given. With a null menu, the static accessors still work, but
        /// no dialog exists.
        /// </summary>
        public Options(ToolStripMenuItem menuOptions, MessageHandler OnMessage)
        {
            InitializeComponent();
            m_OnMessage += new MessageHandler(OnMessage);
            // The dialog gets this instance as its parent, which lets the option pages read
            // RegistryKey and ProgramName through it.
            if (menuOptions != null)    cOptionsDlg = new OptionsDialog(this, menuOptions, OnMessage);
        }

        // -------------------------------------------------------------------------
        // properties
        // -------------------------------------------------------------------------
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("gets or sets the Registry Key for reading/saving the Options.")]
        [System.ComponentModel.Browsable(true)]
        public string RegistryKey
        {
            // Returns the shared static path, not a value specific to this instance.
            get
            {
                return _strRegistryKey;
            }
            // Changing the path moves the registry reads and writes of every page that uses it
            // afterwards. Values already loaded stay as they are.
            set
            {
                _strRegistryKey = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("gets or sets the Program Name for the Options.")]
        [System.ComponentModel.Category("Appearance")]
        public string ProgramName
        {
            // Defaults to the executable name, as set in the static initializer.
            get
            {
                return _strProgramName;
            }
            // Shared by all instances, like RegistryKey.
            set
            {
                _strProgramName = value;
            }
        }

        // -------------------------------------------------------------------------
        // trace level, path
        // -------------------------------------------------------------------------
        public static void writeTrace(int nLevel, string message)
        {
            // Forwards directly to the trace page, so callers need no reference to it.
            OptionsTrace.writeTrace(nLevel, message);
        }
        /// <summary>
        /// Reads the trace page's current static level and path fields.
        /// </summary>
        public static int TraceLevel()
        {
            return OptionsTrace.m_nLevel;
        }
        public static string TracePath()
        {
            return OptionsTrace.m_strPath;
        }

        // -------------------------------------------------------------------------
        // thumbnails
        // -------------------------------------------------------------------------
        public static int ThumbSize()
        {
            // Returns the static field that OptionsThumbs loads from the registry and updates live
            // while the slider moves, so the value can change before Apply saves it.
            return OptionsThumbs.m_nThumbSize;
        }
        public static bool IncludeSubFolder()
        {
            // Like ThumbSize, this follows the checkbox as soon as it is clicked.
            return OptionsThumbs.m_bIncludeSubFolder;
        }
        
        // -------------------------------------------------------------------------
        // Assignment
        // -------------------------------------------------------------------------
        public static bool Assignment()
        {
            // Returns the assignment page's static flag as is.
            return OptionsAssign.m_bShellFileTypes;
        }

        // -------------------------------------------------------------------------
        // File Masks
        // -------------------------------------------------------------------------
        public static bool Button1()
        {
            // The three button flags and the mask string come from static fields of the file mask
            // page.
            return OptionsFileMask.m_bButton1;
        }
        public static bool Button2()
        {
            return OptionsFileMask.m_bButton2;
        }
        public static bool Button3()
        {
            return OptionsFileMask.m_bButton3;
        }
        public static string FileMask()
        {
            return OptionsFileMask.m_strFileMask;
        }

        // -------------------------------------------------------------------------
        // Music Player
        // -------------------------------------------------------------------------
        public static string MusicPath()
        {
            return OptionsMusic.m_strMusicPath;
        }

        // -------------------------------------------------------------------------
        // Chars Convert Table Entries
        // -------------------------------------------------------------------------
        public static string CharsOrig()
        {
            // The original and replacement character strings are returned separately, and any
            // pairing between them is left to the caller.
            return OptionsChars.m_strCharsOrig;
        }
        public static string CharsRepl()
        {
            return OptionsChars.m_strCharsRepl;
        }

        // -------------------------------------------------------------------------
        // Cddb Database
        // -------------------------------------------------------------------------
        public static bool IsCddbDatabaseExisting(out string s)
        {
            // The out value is overwritten by the callee, which supplies the message text. The
            // result says whether the CDDB database exists.
            s = "";
            return OptionsDatabaseCddb.DoesDatabaseExist(out s);
        }
        public static bool CloseCddbDatabase(out string s)
        {
            s = "";
            // Returns whatever the CDDB page reports on closing, with its message in s.
            return OptionsDatabaseCddb.CloseDatabase(out s);
        }
        public static int CddbDatabaseId()
        {
            // The ID, name, file and connection string are read straight from the CDDB page's
            // static fields.
            return OptionsDatabaseCddb.m_nDatabaseId;
        }
        public static string CddbDatabaseName()
        {
            return OptionsDatabaseCddb.m_strDatabaseName;
        }
        public static string CddbDatabaseFile()
        {
            return OptionsDatabaseCddb.m_strDatabaseFile;
        }
        public static string CddbDatabaseConnection()
        {
            return OptionsDatabaseCddb.m_strConnection;
        }
        /// <summary>
        /// Runs a statement with no result set. Success is the return value and any message comes
        /// back in s.
        /// </summary>
        public static bool CddbExecSQL(string strSQL, out string s)
        {
            s = "";
            return OptionsDatabaseCddb.ExecSQL(strSQL, out s);
        }
        /// <summary>
        /// This overload also returns a numeric ID from the callee, which is set to 0 before the
        /// call.
        /// </summary>
        public static bool CddbExecSQL(string strSQL, out uint nId, out string s)
        {
            nId = 0;
            s = "";
            return OptionsDatabaseCddb.ExecSQL(strSQL, out nId, out s);
        }
        /// <summary>
        /// This overload hands back a recordset, and the caller owns it after a successful call.
        /// </summary>
        public static bool CddbExecSQL(string strSQL, out ADODB.Recordset adRS, out string s)
        {
            adRS = null;
            s = "";
            return OptionsDatabaseCddb.ExecSQL(strSQL, out adRS, out s);
        }
        /// <summary>
        /// Both quote helpers forward unchanged to the CDDB page.
        /// </summary>
        public static string CddbTranslateQuote(string str)
        {
            return OptionsDatabaseCddb.TranslateQuote(str);
        }
        public static string CddbEmbedQuote(string str)
        {
            return OptionsDatabaseCddb.EmbedQuote(str);
        }

        // -------------------------------------------------------------------------
        // Plan Database
        // -------------------------------------------------------------------------
        public static bool IsPlanDatabaseExisting(out string s)
        {
            // Mirrors the CDDB section, but uses the plan database page.
            s = "";
            return OptionsDatabasePlan.DoesDatabaseExist(out s);
        }
        public static bool ClosePlanDatabase(out string s)
        {
            s = "";
            return OptionsDatabasePlan.CloseDatabase(out s);
        }
        public static int PlanDatabaseId()
        {
            return OptionsDatabasePlan.m_nDatabaseId;
        }
        public static string PlanDatabaseName()
        {
            return OptionsDatabasePlan.m_strDatabaseName;
        }
        public static string PlanDatabaseFile()
        {
            return OptionsDatabasePlan.m_strDatabaseFile;
        }
        public static string PlanDatabaseConnection()
        {
            return OptionsDatabasePlan.m_strConnection;
        }
        /// <summary>
        /// The three PlanExecSQL overloads match the CDDB overloads: no result, an ID, or a
        /// recordset.
        /// </summary>
        public static bool PlanExecSQL(string strSQL, out string s)
        {
            s = "";
            return OptionsDatabasePlan.ExecSQL(strSQL, out s);
        }
        public static bool PlanExecSQL(string strSQL, out uint nId, out string s)
        {
            nId = 0;
            s = "";
            return OptionsDatabasePlan.ExecSQL(strSQL, out nId, out s);
        }
        public static bool PlanExecSQL(string strSQL, out ADODB.Recordset adRS, out string s)
        {
            adRS = null;
            s = "";
            return OptionsDatabasePlan.ExecSQL(strSQL, out adRS, out s);
        }
        /// <summary>
        /// Forwards the quoting helpers to the plan database page.
        /// </summary>
        public static string PlanTranslateQuote(string str)
        {
            return OptionsDatabasePlan.TranslateQuote(str);
        }
        public static string PlanEmbedQuote(string str)
        {
            return OptionsDatabasePlan.EmbedQuote(str);
        }

    } // end of class

} // end of namespace

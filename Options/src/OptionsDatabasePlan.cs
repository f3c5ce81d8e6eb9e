/*
 * Provides an options page for choosing where the program keeps its data: a Jet (Access) file, a
 * MySQL server on the local host, or SQL Server on this machine. The constructor loads the choice
 * from the current user's registry into static fields. It then builds an ADO connection string and
 * selects the database. Radio and text edits rewrite those statics, rebuild the string and mark
 * the page dirty, and saving writes them back to the registry. One static connection and the
 * static ExecSQL helpers share this state, so other code runs its queries against whatever backend
 * the page last selected.
 */
#region Using directives

using System;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

#endregion

namespace Options
{
    internal class OptionsDatabasePlan : UserControl
    {
        /// <summary>
        /// The trailing flags are passed through to subscribers unchanged; FireMessage forwards the
        /// array as it received it.
        /// </summary>
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);
        public event MessageHandler OnMessage;

        /// <summary>
        /// The dialog that hosts this page; its Apply button is switched on by every user edit and
        /// off again after loading.
        /// </summary>
        private OptionsDialog m_cChild;
        /// <summary>
        /// Supplies RegistryKey and ProgramName, which together form the HKCU subkey that all three
        /// registry properties read and write.
        /// </summary>
        private Options m_cParent;

        /// <summary>
        /// Dirty flag. Each edit handler sets it, and cTabPageSaveOptions writes the registry only
        /// while it is true, then clears it.
        /// </summary>
        private bool m_bEnabled = false;
        /// <summary>
        /// False until the first tab selection. That first call checks existence silently; later
        /// calls also post the result to the list.
        /// </summary>
        private bool m_bSecondCall = false;

        /// <summary>
        /// Rebuilt by BuildConnectionString whenever the backend, name or file changes, and read by
        /// every Open of m_adCON.
        /// </summary>
        public static string m_strConnection = "";
        /// <summary>
        /// One connection shared by every instance and by the static helpers. It is opened lazily
        /// by whichever execute method finds it closed.
        /// </summary>
        private static ADODB.Connection m_adCON = new ADODB.Connection();
        /// <summary>
        /// 0 = Access file, 1 = MySQL, 2 = SQL Server. Every switch in the class has only these
        /// three cases, so another value such as 3 leaves the connection string unchanged and makes
        /// DoesDatabaseExist return false with an empty message.
        /// </summary>
        public static int m_nDatabaseId = 0;
        public static string m_strDatabaseName = "";
        /// <summary>
        /// Default file used when the registry has no value. For an executable named App.exe this
        /// is the AppData folder, then App, then App.mdb.
        /// </summary>
        public static string m_strDatabaseFile = cCommon.GetSpecialFolderPath(CSIDL.CSIDL_APPDATA) + "\\" + Path.GetFileNameWithoutExtension(Application.ExecutablePath) + "\\" + Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".mdb";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton dbTypeAccess;
        private System.Windows.Forms.RadioButton dbTypeMySQL;
        private System.Windows.Forms.RadioButton dbTypeMSSQL;
        private System.Windows.Forms.TextBox dbName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox dbFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSelectDb;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.Button btnCreateDb;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.Button btnCompactDb;

        /// <summary>
        /// InitializeComponent must run before cOptionsDatabaseInitialize, because initialization
        /// writes into dbName and dbFile. In the designer the registry and database work is
        /// skipped.
        /// </summary>
        internal OptionsDatabasePlan(OptionsDialog cChild, Options cParent, OptionsDialog.MessageHandler OnMessage)
        {
            m_cParent = cParent;
            m_cChild = cChild;
            // Wraps the dialog's handler in this class's delegate type so that FireMessage reaches
            // it.
            this.OnMessage += new MessageHandler(OnMessage);
            InitializeComponent();
            if (!this.DesignMode)
            {
                cOptionsDatabaseInitialize();
            }
        }

        /// <summary>
        /// Checks for subscribers before raising, so the event is never invoked with no handler
        /// attached.
        /// </summary>
        private void FireMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            if (OnMessage != null)
            {
                OnMessage(sender, strMessage, bError, bNonRemovable);
            }
        }

        private void FireMessage(string strMessage, bool bError, params bool[] bNonRemovable)
        {
            FireMessage(this, strMessage, bError, bNonRemovable);
        }

        /// <summary>
        /// Loads the saved settings, shows them, syncs the radio buttons, then builds the
        /// connection string and selects the database before anything queries through it.
        /// </summary>
        void cOptionsDatabaseInitialize()
        {
            //
            // OptionsGeneral constructor
            //
            // 1. set registry values
            DatabaseId = RegistryDatabaseId;
            DatabaseName = RegistryDatabaseName;
            DatabaseFile = RegistryDatabaseFile;

            // Assigning Text fires the TextChanged handlers when the text differs. Those handlers
            // rebuild the connection string and mark the page dirty.
            dbName.Text = DatabaseName;
            dbFile.Text = DatabaseFile;

            // 3. Enable or Disable Fields
            EnableDisableFields();

            // build connection string
            BuildConnectionString();
            // For the servers this opens the shared connection and issues USE; for Access it does
            // nothing.
            UseDatabase();

            // Undoes the dirty state that the Text assignments above triggered, so merely opening
            // the page does not enable Apply.
            m_cChild.btnApply.Enabled = false;
            m_bEnabled = false;
        }

        /// <summary>
        /// Called each time the tab is shown. Only the first call skips posting to the list, which
        /// keeps the constructor-time load quiet.
        /// </summary>
        internal void cTabPageSelected()
        {
            if (m_bSecondCall)
            {
                IsDatabaseExisting();
            }
            else
            {
                string str;
                DoesDatabaseExist(out str);

                m_bSecondCall = true;
            }
        }

        /// <summary>
        /// Releases the shared connection when the user leaves the tab. The next execute call
        /// reopens it with the current m_strConnection.
        /// </summary>
        internal void cTabPageDeselected()
        {
            if (m_adCON.State != (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                m_adCON.Close();
            }
        }

        /// <summary>
        /// Persists the statics only when an edit happened since the last save. The connection
        /// string is then rebuilt so it matches what was stored.
        /// </summary>
        internal void cTabPageSaveOptions()
        {
            if (m_bEnabled)
            {
                // 1. set registry values
                RegistryDatabaseId = DatabaseId;
                RegistryDatabaseName = DatabaseName;
                RegistryDatabaseFile = DatabaseFile;

                // build connection string
                BuildConnectionString();
                m_bEnabled = false;
            }
        }
        
        /// <summary>
        /// The three type handlers differ only in the id they store. Each one rebuilds the
        /// connection string for the new backend, refreshes which fields are usable and marks the
        /// page dirty.
        /// </summary>
        private void dbTypeAccess_Click(object sender, EventArgs e)
        {
            DatabaseId = 0;

            // build connection string
            BuildConnectionString();
            EnableDisableFields();

            m_cChild.btnApply.Enabled = true;
            m_bEnabled = true;
        }

        private void dbTypeMySQL_Click(object sender, EventArgs e)
        {
            DatabaseId = 1;

            // build connection string
            BuildConnectionString();
            EnableDisableFields();

            m_cChild.btnApply.Enabled = true;
            m_bEnabled = true;
        }

        private void dbTypeMSSQL_Click(object sender, EventArgs e)
        {
            DatabaseId = 2;

            // build connection string
            BuildConnectionString();
            EnableDisableFields();

            m_cChild.btnApply.Enabled = true;
            m_bEnabled = true;
        }

        /// <summary>
        /// Runs for typed input and for programmatic Text assignments alike, so loading or browsing
        /// also passes through here.
        /// </summary>
        private void dbName_TextChanged(object sender, EventArgs e)
        {
            DatabaseName = dbName.Text;

            // build connection string
            BuildConnectionString();
            EnableDisableFields();

            m_cChild.btnApply.Enabled = true;
            m_bEnabled = true;
        }

        private void dbFile_TextChanged(object sender, EventArgs e)
        {
            DatabaseFile = dbFile.Text;

            // build connection string
            BuildConnectionString();
            EnableDisableFields();

            m_cChild.btnApply.Enabled = true;
            m_bEnabled = true;
        }

        /// <summary>
        /// Adds the message and selects the new item, which scrolls the list to it. Always returns
        /// true.
        /// </summary>
        private bool listBox1_AddMessage(string strMessageText, bool bMessageIcon)
        {
            // scroll to bottom of the list
            int nIndex = listBox1.Items.Add(strMessageText);  // add to list
            listBox1.SetSelected(nIndex, true);               // set visible
            return true;
        }

        /// <summary>
        /// Access uses the file box, browse and compact buttons; both servers use only the name
        /// box. The radios are set here explicitly because the state may come from the registry
        /// rather than a click.
        /// </summary>
        void EnableDisableFields()
        {
            switch (DatabaseId)
            {
                case 0: dbTypeAccess.Checked = true;
                        dbTypeMySQL.Checked = false;
                        dbTypeMSSQL.Checked = false;

                        dbName.Enabled = false;
                        dbFile.Enabled = true;
                        btnSelectDb.Enabled = true;
                        btnCompactDb.Enabled = true;
                        break;
                case 1: dbTypeAccess.Checked = false;
                        dbTypeMySQL.Checked = true;
                        dbTypeMSSQL.Checked = false;

                        dbName.Enabled = true;
                        dbFile.Enabled = false;
                        btnSelectDb.Enabled = false;
                        btnCompactDb.Enabled = false;
                        break;
                case 2: dbTypeAccess.Checked = false;
                        dbTypeMySQL.Checked = false;
                        dbTypeMSSQL.Checked = true;

                        dbName.Enabled = true;
                        dbFile.Enabled = false;
                        btnSelectDb.Enabled = false;
                        btnCompactDb.Enabled = false;
                        break;
            }
        }

        /// <summary>
        /// Splits the current file path to seed the open dialog. The loop stops one short of
        /// nLength so the file name is dropped. For example, C:\Data\App\App.mdb splits into 5
        /// parts, giving directory C:\Data\App\ and file name App.mdb.
        /// </summary>
        private void btnSelectDb_Click(object sender, EventArgs e)
        {
            // get current directory
            string strDir = DatabaseFile;
            string[] strSplit = strDir.Split(Path.DirectorySeparatorChar);
            int nLength = strSplit.Length;

            // When the last two segments are bin followed by Debug or Release, those two are cut
            // from the count before building the directory.
            if ((strSplit[strSplit.Length - 1] == "Debug" || strSplit[strSplit.Length - 1] == "Release") &&
                (strSplit[strSplit.Length - 2] == "bin"))
            {
                nLength = strSplit.Length - 2;
            }

            // build directory 
            string strDirectory = "";
            for (int i = 0; i < nLength - 1; i++)
            {
                strDirectory += strSplit[i];
                strDirectory += Path.DirectorySeparatorChar;
            }
                
            ofd.InitialDirectory = strDirectory;
            ofd.FileName = strSplit[strSplit.Length - 1];
            ofd.Filter = Resourcen.strFileAccess + "|" + Resourcen.strFileAll;
            ofd.FilterIndex = 1;

            DialogResult dRes = ofd.ShowDialog();

            // set textbox value
            if (dRes == DialogResult.OK)
            {
                // Setting dbFile.Text afterwards fires dbFile_TextChanged, which rebuilds the
                // connection string and marks the page dirty.
                DatabaseFile = ofd.FileName;
                dbFile.Text = DatabaseFile;
            }
        }

        /// <summary>
        /// The connection is closed first so the create and drop statements open a fresh one from
        /// the current string. If the database already exists, answering No aborts and Yes drops
        /// it. Tables are created only when the create step succeeded.
        /// </summary>
        private void btnCreateDb_Click(object sender, EventArgs e)
        {
            string strError;
            DialogResult dRes;

            if (m_adCON.State != (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                m_adCON.Close();
            }

            if (IsDatabaseExisting())
            {
                strError = Resourcen.strDatabaseExists;

                // Button2 (No) is the default, so pressing Enter keeps the existing database.
                dRes = MessageBox.Show(strError, m_cChild.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (dRes == DialogResult.No)
                    return;

                if (dRes == DialogResult.Yes)
                    DropDatabase();
            }

            if (CreateDatabase())
            {
                // The server connection strings name no database, so USE must run after CREATE and
                // before the tables are added.
                UseDatabase();
                CreateTables();
            }
        }

        /// <summary>
        /// Compacts the Jet file into a sibling file, then deletes the original and renames the
        /// copy into its place. Any failure, including a locked file, is shown in a message box.
        /// </summary>
        private void btnCompactDb_Click(object sender, EventArgs e)
        {
            // Compact database
            try
            {
                string databaseName = DatabaseFile;
                string backupName = Path.GetFileNameWithoutExtension(databaseName);
                string extension = Path.GetExtension(databaseName);
                string path = Path.GetDirectoryName(databaseName);

                // Sibling name is the base name plus "1" before the extension. For example,
                // C:\d\App.mdb gives C:\d\App1.mdb.
                string backupFileName = path + "\\" + backupName + "1" + extension;
                if (File.Exists(databaseName))
                {
                    // the page's open connection would keep the source in use
                    if (m_adCON.State != (int)ADODB.ObjectStateEnum.adStateClosed)
                    {
                        m_adCON.Close();
                    }

                    JRO.JetEngine jtEngine = new JRO.JetEngine();
                    string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + databaseName + ";";
                    string backupConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + backupFileName + ";";
                    //Compact Method.
                    jtEngine.CompactDatabase(connectionString, backupConnectionString);
                }

                if (File.Exists(backupFileName))
                {
                    File.Delete(databaseName);
                    File.Move(backupFileName, databaseName);
                    listBox1_AddMessage(Resourcen.strDatabaseCompacted, true);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, m_cChild.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Checks for the current database and posts the result to the list. For the servers, the
        /// database exists when the query returns a row.
        /// </summary>
        internal bool IsDatabaseExisting()
        {
            string strMsg;
            bool bRes = DoesDatabaseExist(out strMsg);

            // The existence result is passed as the list's icon flag together with the message.
            listBox1_AddMessage(strMsg, bRes);
            return bRes;
        }

        /// <summary>
        /// Access moves the file to the recycle bin through cCommon.SendToRecycler. The servers run
        /// DROP DATABASE with a quoted name, and on failure the provider's error text from
        /// ExecuteSQL is what gets posted. The outcome is posted to the list in every case.
        /// </summary>
        private bool DropDatabase()
        {
            bool bRes = false;
            string strMsg = "";
            string strSQL = "";

            switch (DatabaseId)
            {
                /// Microsoft Access
                case 0: bRes = cCommon.SendToRecycler(this.Handle, DatabaseFile, true, false);
                        if (bRes)
                        {
                            strMsg = Resourcen.strDatabaseDeleted + ": " + DatabaseFile;
                        }
                        else
                        {
                            strMsg = Resourcen.strUnableToDeleteDatabase + ": " + DatabaseFile;
                        }
                        break;

                /// MySQL
                case 1: strSQL = "DROP DATABASE " + QuoteName(DatabaseName);
                        bRes = ExecuteSQL(strSQL, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strDatabaseDeleted + ": " + DatabaseName;
                        }
                        break;

                /// Microsoft SQL Server
                case 2: strSQL = "DROP DATABASE " + QuoteName(DatabaseName);
                        bRes = ExecuteSQL(strSQL, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strDatabaseDeleted + ": " + DatabaseName;
                        }
                        break;
            }

            listBox1_AddMessage(strMsg, bRes);
            return bRes;
        }

        /// <summary>
        /// Access copies a template file into place. The servers issue CREATE DATABASE on the
        /// connection opened without a database, and MySQL's version also sets a UTF-8 character
        /// set and collation. The message is posted either way.
        /// </summary>
        private bool CreateDatabase()
        {
            bool bRes = false;
            string strMsg = "";
            string strSQL = "";

            switch (DatabaseId)
            {
                /// Microsoft Access
                case 0:
                    // get current directory
                    string strDir = Application.StartupPath;
                    string[] strSplit = strDir.Split(Path.DirectorySeparatorChar);
                    int nLength = strSplit.Length;

                    if ((strSplit[strSplit.Length - 1] == "Debug" || strSplit[strSplit.Length - 1] == "Release") &&
                        (strSplit[strSplit.Length - 2] == "bin"))
                    {
                        nLength = strSplit.Length - 2;
                    }

                    // build directory 
                    string strDirectory = "";
                    for (int i = 0; i < nLength; i++)
                    {
                        strDirectory += strSplit[i] + Path.DirectorySeparatorChar;
                    }
                    
                    // copy database here
                    bRes = cCommon.CopyOrMoveFiles(this.Handle, strDirectory + "Data\\OptionsDatabase.mdb", DatabaseFile, FileOps.FO_COPY, false);
                    if (bRes)
                    {
                        strMsg = Resourcen.strDatabaseCreated + ": " + DatabaseFile;
                    }
                    else
                    {
                        strMsg = Resourcen.strUnableToCreateDatabase + ": " + DatabaseFile;
                    }
                    break;

                /// MySQL
                case 1: strSQL = "CREATE DATABASE " + QuoteName(DatabaseName) + " CHARACTER SET utf8 COLLATE utf8_general_ci;";
                        bRes = ExecuteSQL(strSQL, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strDatabaseCreated + ": " + DatabaseName;
                        }
                        break;

                /// Microsoft SQL Server
                case 2: strSQL = "CREATE DATABASE " + QuoteName(DatabaseName);
                        bRes = ExecuteSQL(strSQL, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strDatabaseCreated + ": " + DatabaseName;
                        }
                        break;
            }
            
            listBox1_AddMessage(strMsg, bRes);
            return bRes;
        }

        /// <summary>
        /// Creates the Calendar table and then adds its columns one at a time, stopping at the
        /// first failure. CreateTable and CreateField post only failures, so a fully successful run
        /// adds nothing to the list.
        /// </summary>
        private bool CreateTables()
        {
            bool bRes = CreateTable("Calendar");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "Name", "TEXT", 50);
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "Specifier", "MEMO");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "F", "DATE");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "T", "DATE");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "N", "DATE");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "Status", "TEXT", 10);
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "RepeatDays", "INT");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "RepeatHours", "DATE");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "AlarmCount", "INT");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "AlarmHours", "DATE");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "AlarmSound", "MEMO");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "Action", "MEMO");
            if (!bRes)
                return false;

            bRes = CreateField("Calendar", "Comment", "MEMO");
            if (!bRes)
                return false;

            return true;
        }

        /// <summary>
        /// strTableId, strCreate and strPrimaryKey stay empty, so they only add spaces. For Access
        /// this yields "CREATE TABLE Calendar (  Calendar_Id AUTOINCREMENT, PRIMARY KEY (
        /// Calendar_Id) ); ". Each dialect uses its own auto-number syntax for the id column.
        /// </summary>
        private bool CreateTable(string strTable)
        {
            bool bRes = false;
            string strMsg = "";
            string strTableId = "";
            string strCreate = "";
            string strPrimaryKey = "";
            string strSQL = "";

            switch (DatabaseId)
            {
                /// Microsoft Access
                case 0: strSQL = "CREATE TABLE " + strTable + 
                                 " (" + strTableId + " " + strTable + "_Id AUTOINCREMENT, PRIMARY KEY (" + strPrimaryKey + " " + strTable + "_Id) " + strCreate + "); ";
                        bRes = ExecuteSQL(strSQL, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strTableCreated + ": " + strTable;
                        }
                        break;

                /// MySQL
                case 1: strSQL = "CREATE TABLE " + strTable +
                                 " (" + strTableId + " " + strTable + "_Id INT(10) NOT NULL AUTO_INCREMENT, PRIMARY KEY (" + strPrimaryKey + " " + strTable + "_Id) " + strCreate + ") ENGINE = INNODB CHARACTER SET utf8 COLLATE utf8_general_ci;";
                        bRes = ExecuteSQL(strSQL, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strTableCreated + ": " + strTable;
                        }
                        break;

                /// Microsoft SQL Server
                case 2: strSQL = "CREATE TABLE " + strTable +
                                 " (" + strTableId + " " + strTable + "_Id INT NOT NULL IDENTITY(1,1), CONSTRAINT UPKCL_" + strTable + " PRIMARY KEY CLUSTERED (" + strPrimaryKey + " " + strTable + "_Id) " + strCreate + ")";
                        bRes = ExecuteSQL(strSQL, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strTableCreated + ": " + strTable;
                        }
                        break;
            }

            if (!bRes)
                listBox1_AddMessage(strMsg, bRes);

            return bRes;
        }

        /// <summary>
        /// Maps the four generic type names to each dialect: MEMO to MEMO, LONGTEXT or NTEXT; TEXT
        /// to TEXT, VARCHAR or NVARCHAR; DATE to DATE or DATETIME; INT to INTEGER, INT(10) or INT.
        /// TEXT requires a length in nLength[0], and other types ignore it. For Access,
        /// ("Calendar","Name","TEXT",50) gives "ALTER TABLE Calendar ADD COLUMN [Name] TEXT(50)
        /// NULL; ".
        /// </summary>
        private bool CreateField(string strTable, string strField, string strType, params int[] nLength)
        {
            bool bRes = false;
            string strMsg = "";
            string strALTER = "";

            switch (DatabaseId)
            {
                /// Microsoft Access
                case 0: strALTER = "ALTER TABLE " + strTable + " ADD COLUMN [" + strField + "] ";
                        if (strType == "MEMO") 
                            strALTER = strALTER + "MEMO NULL; ";
                        if (strType == "TEXT") 
                            strALTER = strALTER + "TEXT(" + nLength[0].ToString() + ") NULL; ";
                        if (strType == "DATE") 
                            strALTER = strALTER + "DATE NULL; ";
                        if (strType == "INT") 
                            strALTER = strALTER + "INTEGER NULL; ";

                        bRes = ExecuteSQL(strALTER, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strField + " " + strField + " " + Resourcen.strCreated +" in "+ Resourcen.strTable + " " + strTable;
                        }
                        break;

                /// MySQL
                case 1: strALTER = "ALTER TABLE " + strTable + " ADD " + strField + " ";
                        if (strType == "MEMO") 
                            strALTER = strALTER + "LONGTEXT NULL; ";
                        if (strType == "TEXT") 
                            strALTER = strALTER + "VARCHAR(" + nLength[0].ToString() + ") NULL; ";
                        if (strType == "DATE") 
                            strALTER = strALTER + "DATETIME NULL; ";
                        if (strType == "INT") 
                            strALTER = strALTER + "INT(10) NULL; ";

                        bRes = ExecuteSQL(strALTER, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strField + " " + strField + " " + Resourcen.strCreated +" in "+ Resourcen.strTable + " " + strTable;
                        }
                        break;

                /// Microsoft SQL Server
                case 2: strALTER = "ALTER TABLE " + strTable + " ADD " + strField + " ";
                        if (strType == "MEMO") 
                            strALTER = strALTER + "NTEXT NULL; ";
                        if (strType == "TEXT") 
                            strALTER = strALTER + "NVARCHAR(" + nLength[0].ToString() + ") NULL; ";
                        if (strType == "DATE") 
                            strALTER = strALTER + "DATETIME NULL; ";
                        if (strType == "INT") 
                            strALTER = strALTER + "INT NULL; ";

                        bRes = ExecuteSQL(strALTER, out strMsg);
                        if (bRes)
                        {
                            strMsg = Resourcen.strField + " " + strField + " " + Resourcen.strCreated +" in "+ Resourcen.strTable + " " + strTable;
                        }
                        break;
            }

            if (!bRes)
                listBox1_AddMessage(strMsg, bRes);

            return bRes;
        }

        /// <summary>
        /// Calls UseDatabase first, which for the servers opens the connection and selects the
        /// database, then opens the connection itself if it is still closed, as it is for Access.
        /// The recordset is always closed in finally. On failure, s holds "Source: Message".
        /// </summary>
        internal static bool ExecSQL(string strSQL, out string s)
        {
            UseDatabase();
            bool bRes = false;
            s = "";
            if (m_adCON.State == (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                try
                {
                    m_adCON.Open(m_strConnection, "", "", 0);
                    bRes = true;
                }
                catch (Exception e)
                {
                    s = e.Source + ": " + e.Message;
                    bRes = false;
                }

                if (!bRes)
                    return bRes;
            }

            ADODB.Recordset adRS = new ADODB.Recordset();
            try
            {
                adRS.Open(strSQL, m_adCON,
                          ADODB.CursorTypeEnum.adOpenKeyset,
                          ADODB.LockTypeEnum.adLockOptimistic,
                          0);
                bRes = true;
            }
            catch (Exception e)
            {
                s = e.Source + ": " + e.Message;
                bRes = false;
            }
            finally
            {
                if (adRS.State != (int)ADODB.ObjectStateEnum.adStateClosed)
                {
                    adRS.Close();
                }
            }
            return bRes;
        }

        /// <summary>
        /// Same as the first overload, but when the statement returns rows it reads the CD_ID
        /// column of the current row into nId. A statement that returns no rows leaves the
        /// recordset closed, so nId stays 0.
        /// </summary>
        internal static bool ExecSQL(string strSQL, out uint nId, out string s)
        {
            UseDatabase();
            bool bRes = false;
            s = "";
            nId = 0;
            if (m_adCON.State == (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                try
                {
                    m_adCON.Open(m_strConnection, "", "", 0);
                    bRes = true;
                }
                catch (Exception e)
                {
                    s = e.Source + ": " + e.Message;
                    bRes = false;
                }

                if (!bRes)
                    return bRes;
            }

            ADODB.Recordset adRS = new ADODB.Recordset();
            try
            {
                adRS.Open(strSQL, m_adCON,
                          ADODB.CursorTypeEnum.adOpenKeyset,
                          ADODB.LockTypeEnum.adLockOptimistic,
                          0);
                bRes = true;
            
                if (adRS.State == (int)ADODB.ObjectStateEnum.adStateOpen)
                    nId = Convert.ToUInt32(adRS.Fields["CD_ID"].Value);
            }
            catch (Exception e)
            {
                s = e.Source + ": " + e.Message;
                bRes = false;
            }
            finally
            {
                if (adRS.State != (int)ADODB.ObjectStateEnum.adStateClosed)
                {
                    adRS.Close();
                }
            }
            return bRes;
        }

        /// <summary>
        /// Returns the recordset still open, so the caller owns it and must close it, as
        /// DoesDatabaseExist does. If Open fails, adRS is the unopened object rather than null and
        /// the method returns false.
        /// </summary>
        internal static bool ExecSQL(string strSQL, out ADODB.Recordset adRS, out string s)
        {
            UseDatabase();
            bool bRes = false;
            s = "";
            adRS = null;
            if (m_adCON.State == (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                try
                {
                    m_adCON.Open(m_strConnection, "", "", 0);
                    bRes = true;
                }
                catch (Exception e)
                {
                    s = e.Source + ": " + e.Message;
                    bRes = false;
                }

                if (!bRes)
                    return bRes;
            }

            adRS = new ADODB.Recordset();
            try
            {
                adRS.Open(strSQL, m_adCON,
                          ADODB.CursorTypeEnum.adOpenKeyset,
                          ADODB.LockTypeEnum.adLockOptimistic,
                          0);
                bRes = true;
            }
            catch (Exception e)
            {
                s = e.Source + ": " + e.Message;
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Same as ExecSQL but without the UseDatabase call. UseDatabase relies on it, which avoids
        /// the recursion that calling ExecSQL would cause.
        /// </summary>
        private static bool ExecutSQL(string strSQL, out string s)
        {
            bool bRes = false;
            s = "";
            if (m_adCON.State == (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                try
                {
                    m_adCON.Open(m_strConnection, "", "", 0);
                    bRes = true;
                }
                catch (Exception e)
                {
                    s = e.Source + ": " + e.Message;
                    bRes = false;
                }

                if (!bRes)
                    return bRes;
            }

            ADODB.Recordset adRS = new ADODB.Recordset();
            try
            {
                adRS.Open(strSQL, m_adCON,
                          ADODB.CursorTypeEnum.adOpenKeyset,
                          ADODB.LockTypeEnum.adLockOptimistic,
                          0);
                bRes = true;
            }
            catch (Exception e)
            {
                s = e.Source + ": " + e.Message;
                bRes = false;
            }
            finally
            {
                if (adRS.State != (int)ADODB.ObjectStateEnum.adStateClosed)
                {
                    adRS.Close();
                }
            }
            return bRes;
        }

        /// <summary>
        /// Escapes text for a single-quoted SQL literal by doubling single quotes, so O'Brien
        /// becomes O''Brien. For MySQL it also doubles backslashes, since MySQL treats backslash as
        /// an escape inside string literals.
        /// </summary>
        public static string TranslateQuote(string str)
        {
            str = str.Replace("'", "''");
            if (m_nDatabaseId == 1)
                str = str.Replace("\\", "\\\\");

            return str;
        }

        /// <summary>
        /// Wraps the value in single quotes without escaping it; TranslateQuote does the escaping.
        /// An empty string becomes a quoted single space.
        /// </summary>
        public static string EmbedQuote(string str)
        {
            if (str != "")
                str = "'" + str + "'";
            else
                str = "' '";

            return str;
        }

        /// <summary>
        /// Quotes an identifier for the current backend: backticks with inner backticks doubled for
        /// MySQL, and brackets with ] doubled for SQL Server, so my]db becomes [my]]db]. Access
        /// names pass through unchanged, and null becomes empty.
        /// </summary>
        private static string QuoteName(string str)
        {
            str = str ?? "";
            if (m_nDatabaseId == 1)
                return "`" + str.Replace("`", "``") + "`";
            if (m_nDatabaseId == 2)
                return "[" + str.Replace("]", "]]") + "]";

            return str;
        }

        /// <summary>
        /// For Access the result is whether the file exists. For the servers it is true only when
        /// the catalog query succeeds and returns at least one row. The &amp;&amp; keeps adRS.EOF
        /// from being read after a failed query.
        /// </summary>
        internal static bool DoesDatabaseExist(out string s)
        {
            bool bRes = false;
            s = "";

            string strSQL = "";
            ADODB.Recordset adRS;
            switch (DatabaseId)
            {
                /// Microsoft Access
                case 0: FileInfo fi = new FileInfo(DatabaseFile);
                        bRes = fi.Exists;
                        if (bRes)
                        {
                            s = Resourcen.strDatabaseExisting + ": " + DatabaseFile;
                        }
                        else
                        {
                            s = Resourcen.strDatabaseNotExisting + ": " + DatabaseFile;
                        }
                        break;

                /// MySQL
                case 1: strSQL = "SHOW DATABASES LIKE '" + TranslateQuote(DatabaseName ?? "") + "'";
                        bRes = ExecSQL(strSQL, out adRS, out s) && !adRS.EOF;
                        // State 0 is adStateClosed; an open recordset from the query is closed
                        // here.
                        if (adRS != null && adRS.State != 0)
                        {
                            adRS.Close();
                        }
                        if (bRes)
                        {
                            s = Resourcen.strDatabaseExisting + ": " + DatabaseName;
                        }
                        else if (s == "")
                        {
                            s = Resourcen.strDatabaseNotExisting + ": " + DatabaseName;
                        }
                        break;

                /// Microsoft SQL Server
                case 2: strSQL = "SELECT * FROM SYS.DATABASES WHERE NAME='" + TranslateQuote(DatabaseName ?? "") + "'";
                        bRes = ExecSQL(strSQL, out adRS, out s) && !adRS.EOF;
                        if (adRS != null && adRS.State != 0)
                        {
                            adRS.Close();
                        }
                        if (bRes)
                        {
                            s = Resourcen.strDatabaseExisting + ": " + DatabaseName;
                        }
                        else if (s == "")
                        {
                            s = Resourcen.strDatabaseNotExisting + ": " + DatabaseName;
                        }
                        break;
            }

            return bRes;
        }

        /// <summary>
        /// For the servers, runs USE on the quoted name and then a session setting. The returned
        /// value reflects only the second statement. For Access nothing runs and the result is
        /// false.
        /// </summary>
        static bool UseDatabase()
        {
            bool bRes = false;
            string strMsg = "";
            string strSQL = "";

            switch (DatabaseId)
            {
                /// Microsoft Access
                case 0: break;

                /// MySQL
                case 1: strSQL = "USE " + QuoteName(DatabaseName) + "; ";
                        bRes = ExecutSQL(strSQL, out strMsg);

                        strSQL = "SET OPTION SQL_LOG_UPDATE=0,SQL_LOG_OFF=1; ";
                        bRes = ExecutSQL(strSQL, out strMsg);
                        break;

                /// SQL SERVER
                case 2: strSQL = "USE " + QuoteName(DatabaseName) + "; ";
                        bRes = ExecutSQL(strSQL, out strMsg);

                        // Year-month-day order makes SQL Server parse date literals consistently.
                        strSQL = "SET DATEFORMAT ymd; ";
                        bRes = ExecutSQL(strSQL, out strMsg);
                        break;
            }

            return bRes;
        }

        /// <summary>
        /// Closes the shared connection if it is open. Always returns true with an empty message.
        /// </summary>
        internal static bool CloseDatabase(out string s)
        {
            s = "";

            if (m_adCON.State != (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                m_adCON.Close();
            }

            return true;
        }

        /// <summary>
        /// Instance twin of ExecutSQL, used by the page's create, drop and table methods. Because
        /// it does not call UseDatabase, statements run against whatever database the connection is
        /// currently on, which lets CREATE DATABASE run before USE.
        /// </summary>
        bool ExecuteSQL(string strSQL, out string s)
        {
            bool bRes = false;
            s = "";
            if (m_adCON.State == (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                try
                {
                    m_adCON.Open(m_strConnection, "", "", 0);
                    bRes = true;
                }
                catch (Exception e)
                {
                    s = e.Source + ": " + e.Message;
                    bRes = false;
                }

                if (!bRes)
                    return bRes;
            }

            ADODB.Recordset adRS = new ADODB.Recordset();
            try
            {
                adRS.Open(strSQL, m_adCON,
                          ADODB.CursorTypeEnum.adOpenKeyset,
                          ADODB.LockTypeEnum.adLockOptimistic,
                          0);
                bRes = true;
            }
            catch (Exception e)
            {
                s = e.Source + ": " + e.Message;
                bRes = false;
            }
            finally
            {
                if (adRS.State != (int)ADODB.ObjectStateEnum.adStateClosed)
                {
                    adRS.Close();
                }
            }
            return bRes;
        }

        /// <summary>
        /// An open connection is closed and replaced so that the next Open uses the new string; a
        /// closed one is reused. Access points at DatabaseFile, MySQL uses ODBC on localhost, and
        /// SQL Server uses this machine's name with Windows authentication. No string names a
        /// database, so UseDatabase selects it after opening.
        /// </summary>
        void BuildConnectionString()
        {
            if (m_adCON.State != (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                m_adCON.Close();
                m_adCON = new ADODB.Connection();
            }

            switch (DatabaseId)
            {
                /// Microsoft Access
                case 0: m_strConnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + DatabaseFile + ";Jet OLEDB:Database;";
                        break;

                /// MySQL
                case 1: m_strConnection = "DRIVER={MySQL ODBC 3.51 Driver};SERVER=localhost;USER=root;PASSWORD=;OPTION=3;";
                        break;

                /// SQL SERVER
                case 2: m_strConnection = "Provider=sqloledb;Data Source=" + SystemInformation.ComputerName + ";Integrated Security=SSPI;";
                        break;
            }
        }

        /// <summary>
        /// Entering the button activates the tooltip, hovering shows it 10 pixels right of and 15
        /// above the button, and leaving deactivates it.
        /// </summary>
        private void btnSelectDb_MouseEnter(object sender, EventArgs e)
        {
            toolTip1.Active = true;
        }

        private void btnSelectDb_MouseHover(object sender, EventArgs e)
        {
            toolTip1.Show(Resourcen.strSelectDb, this, btnSelectDb.Location.X + 10, btnSelectDb.Location.Y - 15);
        }

        private void btnSelectDb_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.Active = false;
        }

        /// <summary>
        /// Static wrapper over m_nDatabaseId. QuoteName and TranslateQuote read the field directly,
        /// so both always see the same value.
        /// </summary>
        private static int DatabaseId
        {
            get
            {
                return m_nDatabaseId;
            }
            set
            {
                m_nDatabaseId = value;
            }
        }

        /// <summary>
        /// Reads DatabaseId under the HKCU subkey built from m_cParent and falls back to the
        /// current in-memory value when the key or value is missing. The cast expects a DWORD. The
        /// setter creates the key if it is missing and stores a DWORD.
        /// </summary>
        private int RegistryDatabaseId
        {
            get
            {
                // get key
                int nDatabaseId = m_nDatabaseId;
                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                if (regkey != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + regkey.Name);
                    nDatabaseId = (int)regkey.GetValue("DatabaseId", nDatabaseId);
                    regkey.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "DatabaseId = " + nDatabaseId);
                return nDatabaseId;
            }
            set
            {
                // set key
                int nDatabaseId = value;
                RegistryKey regkey = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                regkey.SetValue("DatabaseId", nDatabaseId, RegistryValueKind.DWord);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + regkey.Name + ", DatabaseId = " + nDatabaseId);
                regkey.Close();
            }
        }

        private static string DatabaseName
        {
            get
            {
                return m_strDatabaseName;
            }
            set
            {
                m_strDatabaseName = value;
            }
        }

        /// <summary>
        /// Same pattern as RegistryDatabaseId for the DatabaseName string value, defaulting to the
        /// current in-memory name.
        /// </summary>
        private string RegistryDatabaseName
        {
            get
            {
                // get key
                string strDatabaseName = m_strDatabaseName;
                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                if (regkey != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + regkey.Name);
                    strDatabaseName = (string)regkey.GetValue("DatabaseName", strDatabaseName);
                    regkey.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "DatabaseName = " + strDatabaseName);
                return strDatabaseName;
            }
            set
            {
                // set key
                string strDatabaseName = value;
                RegistryKey regkey = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                regkey.SetValue("DatabaseName", strDatabaseName, RegistryValueKind.String);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + regkey.Name + ", DatabaseName = " + strDatabaseName);
                regkey.Close();
            }
        }

        private static string DatabaseFile
        {
            get
            {
                return m_strDatabaseFile;
            }
            set
            {
                m_strDatabaseFile = value;
            }
        }

        /// <summary>
        /// Same pattern for the DatabaseFile string value, defaulting to the current path, which
        /// starts as the AppData default.
        /// </summary>
        private string RegistryDatabaseFile
        {
            get
            {
                // get key
                string strDatabaseFile = m_strDatabaseFile;
                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                if (regkey != null)
                {
                    OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + regkey.Name);
                    strDatabaseFile = (string)regkey.GetValue("DatabaseFile", strDatabaseFile);
                    regkey.Close();
                }
                OptionsTrace.writeTrace(OptionsTrace.debug, "DatabaseFile = " + strDatabaseFile);
                return strDatabaseFile;
            }
            set
            {
                // set key
                string strDatabaseFile = value;
                RegistryKey regkey = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + "\\" + m_cParent.ProgramName);
                regkey.SetValue("DatabaseFile", strDatabaseFile, RegistryValueKind.String);
                OptionsTrace.writeTrace(OptionsTrace.debug, "Key " + regkey.Name + ", DatabaseFile = " + strDatabaseFile);
                regkey.Close();
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns both tooltips, then the control itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies texts and layout from the resource manager, and wires the
        /// click, text and mouse handlers that drive this page.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDatabaseCddb));
            this.dbTypeAccess = new System.Windows.Forms.RadioButton();
            this.dbTypeMySQL = new System.Windows.Forms.RadioButton();
            this.dbTypeMSSQL = new System.Windows.Forms.RadioButton();
            this.dbName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dbFile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSelectDb = new System.Windows.Forms.Button();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.btnCreateDb = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.btnCompactDb = new System.Windows.Forms.Button();
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dbTypeAccess
            // 
            resources.ApplyResources(this.dbTypeAccess, "dbTypeAccess");
            this.dbTypeAccess.Name = "dbTypeAccess";
            this.dbTypeAccess.TabStop = true;
            this.dbTypeAccess.UseVisualStyleBackColor = true;
            this.dbTypeAccess.Click += new System.EventHandler(this.dbTypeAccess_Click);
            // 
            // dbTypeMySQL
            // 
            resources.ApplyResources(this.dbTypeMySQL, "dbTypeMySQL");
            this.dbTypeMySQL.Name = "dbTypeMySQL";
            this.dbTypeMySQL.TabStop = true;
            this.dbTypeMySQL.UseVisualStyleBackColor = true;
            this.dbTypeMySQL.Click += new System.EventHandler(this.dbTypeMySQL_Click);
            // 
            // dbTypeMSSQL
            // 
            resources.ApplyResources(this.dbTypeMSSQL, "dbTypeMSSQL");
            this.dbTypeMSSQL.Name = "dbTypeMSSQL";
            this.dbTypeMSSQL.TabStop = true;
            this.dbTypeMSSQL.UseVisualStyleBackColor = true;
            this.dbTypeMSSQL.Click += new System.EventHandler(this.dbTypeMSSQL_Click);
            // 
            // dbName
            // 
            resources.ApplyResources(this.dbName, "dbName");
            this.dbName.Name = "dbName";
            this.dbName.TextChanged += new System.EventHandler(this.dbName_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dbTypeAccess);
            this.groupBox1.Controls.Add(this.dbTypeMySQL);
            this.groupBox1.Controls.Add(this.dbTypeMSSQL);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dbFile
            // 
            resources.ApplyResources(this.dbFile, "dbFile");
            this.dbFile.Name = "dbFile";
            this.dbFile.TextChanged += new System.EventHandler(this.dbFile_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnSelectDb
            // 
            resources.ApplyResources(this.btnSelectDb, "btnSelectDb");
            this.btnSelectDb.Name = "btnSelectDb";
            this.btnSelectDb.UseVisualStyleBackColor = true;
            this.btnSelectDb.MouseLeave += new System.EventHandler(this.btnSelectDb_MouseLeave);
            this.btnSelectDb.Click += new System.EventHandler(this.btnSelectDb_Click);
            this.btnSelectDb.MouseHover += new System.EventHandler(this.btnSelectDb_MouseHover);
            this.btnSelectDb.MouseEnter += new System.EventHandler(this.btnSelectDb_MouseEnter);
            // 
            // ofd
            // 
            this.ofd.FileName = "openFileDialog1";
            this.ofd.RestoreDirectory = true;
            // 
            // btnCreateDb
            // 
            resources.ApplyResources(this.btnCreateDb, "btnCreateDb");
            this.btnCreateDb.Name = "btnCreateDb";
            this.btnCreateDb.UseVisualStyleBackColor = true;
            this.btnCreateDb.Click += new System.EventHandler(this.btnCreateDb_Click);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            this.listBox1.UseTabStops = false;
            // 
            // btnCompactDb
            // 
            resources.ApplyResources(this.btnCompactDb, "btnCompactDb");
            this.btnCompactDb.Name = "btnCompactDb";
            this.btnCompactDb.UseVisualStyleBackColor = true;
            this.btnCompactDb.Click += new System.EventHandler(this.btnCompactDb_Click);
            // 
            // OptionsDatabase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCompactDb);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.btnCreateDb);
            this.Controls.Add(this.btnSelectDb);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dbFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dbName);
            this.Name = "OptionsDatabase";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

using ADODB;
using JRO;		// Microsoft JET and Replication Objects 2.1
using Microsoft.Win32;

namespace Options
{
	/// <summary>
	/// This is the database section for options dialog.
	/// </summary>
	partial class OptionsDatabaseCddb : System.Windows.Forms.UserControl
	{
		#region Constructor

		/// <summary>
		/// Sets the properties of all controls in control collection.
		/// </summary>
		internal OptionsDatabaseCddb( OptionsDialog cChild, Options cParent, OptionsDialog.MessageHandler OnMessage )
		{
			// register parent and child instances
			m_cParent = cParent;
			m_cChild = cChild;

			// sink event handler
			this.OnMessage += new MessageHandler( OnMessage );

			// Required for Windows Form Designer support
			InitializeComponent();

			// The designer file's InitializeComponent is only partly shown, so this skips registry
			// and database work when hosted in the designer; DesignMode is only reliable after the
			// control is sited.
			if ( !DesignMode )
				cOptionsDatabaseInitialize(); // constructor initializations
		} // OptionsDatabase

		#endregion

		#region Private Methods and Eventhandler

		/// <summary>
		/// This function initializes the control instance for options database.
		/// </summary>
		private void cOptionsDatabaseInitialize()
		{
			//set the database info to registry values
			DatabaseId = RegistryDatabaseId;
			DatabaseName = RegistryDatabaseName;
			DatabaseFile = RegistryDatabaseFile;

			// set the info to controls
			dbName.Text = DatabaseName;
			dbFile.Text = DatabaseFile;

			EnableDisableFields(); // initialize the fields status

			BuildConnectionString(); // create the database connection string
			// UseDatabase runs a USE statement for MySQL and SQL Server, so the connection string
			// must be built first; for Access it does nothing.
			UseDatabase(); // use the database of selection

			// create CD fields that will be added
			int nSilent = 1; // second length value suppresses the error message
			string strTable = "CD";
			string strField = "Type";
			string strFieldType = "TEXT";
			int nLength = 2;
			// This adds the Type column to catalogues created before that column existed; on a
			// database that already has it the ALTER fails quietly.
			CreateFields( strTable, strField, strFieldType, nLength, nSilent );

			// Loading values fires the text changed handlers, which enable Apply and set
			// m_bEnabled, so both are reset after initialization to show nothing changed yet.
			m_cChild.btnApply.Enabled = false;
			m_bEnabled = false;

		} // cOptionsDatabaseInitialize

		/// <summary>
		/// This function informs us that we are entering the controls tab page.
		/// </summary>
		/// <remarks>
		/// It initializes everything that the tab page needs.
		/// NOTE: This function is not called from a event handler inside this class.
		/// </remarks>
		internal void cTabPageSelected()
		{
			// The first visit only calls DoesDatabaseExist and discards its message, while later
			// visits call IsDatabaseExisting, which writes the result into the list box.
			if ( m_bSecondCall ) 
				IsDatabaseExisting(); // update info label
			else
			{
				string strMessage = "";
				DoesDatabaseExist( out strMessage );
				m_bSecondCall = true;
			}

		} // cTabPageSelected

		/// <summary>
		/// This function informs us that we are leaving the controls tab page.
		/// </summary>
		/// <remarks>
		/// It does stuff that is cleaning up.
		/// NOTE: This function is not called from a event handler inside this class.
		/// </remarks>
		internal void cTabPageDeselected()
		{
			//database connection close when not using
			if ( m_adCON.State != 0 ) 
				m_adCON.Close();
		} // cTabDeselected

		/// <summary>
		/// This function informs us that we have to save our values.
		/// </summary>
		/// <remarks>
		/// It does stuff to save stuff.
		/// NOTE: This function is not called from a event handler inside this class.
		/// </remarks>
		internal void cTabPageSaveOptions()
		{
			// Values reach the registry only after a change since the last load or save;
			// m_bEnabled is the only gate, so a new handler that edits a setting must also set it.
			if ( m_bEnabled )
			{
				// save all to registry
				RegistryDatabaseId = DatabaseId;
				RegistryDatabaseName = DatabaseName;
				RegistryDatabaseFile = DatabaseFile;

				// The connection string is rebuilt after saving, which also closes and replaces an
				// open connection so the next query uses the new settings.
				BuildConnectionString(); // new connection string for new info
				m_bEnabled = false;
			} // if

		} // cTabPageSaveOptions

		/// <summary>
		/// This function informs us that the "Access" radio button has been selected.
		/// </summary>
		/// <param name="sender">control that emitted event</param>
		/// <param name="e">arguments provided to the method</param>
		private void dbTypeAccess_Click( object sender, EventArgs e )
		{
			// Type ids are 0 for Access, 1 for MySQL and 2 for SQL Server; every switch in this
			// class depends on these three values.
			DatabaseId = 0; // Access database is selected
			BuildConnectionString(); // new connection string for new info

			EnableDisableFields(); // enable and disable controls

			m_cChild.btnApply.Enabled = true;
			m_bEnabled = true;
		} // dbTypeAccess_Click

		/// <summary>
		/// This function informs us that the "MYSQL" radio button has been selected.
		/// </summary>
		/// <param name="sender">control that emitted event</param>
		/// <param name="e">arguments provided to the method</param>
		private void dbTypeMySQL_Click( object sender, EventArgs e )
		{
			DatabaseId = 1; // MySQL database is selected
			BuildConnectionString(); // new connection string for new info
			EnableDisableFields(); // enable and disable controls

			m_cChild.btnApply.Enabled = true;
			m_bEnabled = true;
		} // dbTypeMySQL_Click

		/// <summary>
		/// This function informs us that the "MSSQL" radio button has been selected.
		/// </summary>
		/// <param name="sender">control that emitted event</param>
		/// <param name="e">arguments provided to the method</param>
		private void dbTypeMSSQL_Click( object sender, EventArgs e )
		{
			DatabaseId = 2; // SQL Server database is selected
			BuildConnectionString(); // new connection string for new info
			EnableDisableFields(); // enable and disable controls

			m_cChild.btnApply.Enabled = true;
			m_bEnabled = true;
		} // dbTypeMSSQL_Click

		/// <summary>
		/// This event handler is triggered by changes made to dbName.
		/// </summary>
		/// <param name="sender">control that emitted event</param>
		/// <param name="e">arguments provided to the method</param>
		private void dbName_TextChanged( object sender, EventArgs e )
		{
			DatabaseName = dbName.Text; // get new info of textbox
			BuildConnectionString(); // new connection string for new info
			EnableDisableFields(); // enable and disable controls

			m_cChild.btnApply.Enabled = true;
			m_bEnabled = true;
		} // dbName_TextChanged

		/// <summary>
		/// This event handler is triggered by changes made to dbFile.
		/// </summary>
		/// <param name="sender">control that emitted event</param>
		/// <param name="e">arguments provided to the method</param>
		private void dbFile_TextChanged( object sender, EventArgs e )
		{
			DatabaseFile = dbFile.Text; // get new info of textbox
			BuildConnectionString(); // new connection string for new info
			EnableDisableFields(); // enable and disable controls

			m_cChild.btnApply.Enabled = true;
			m_bEnabled = true;
		} // dbFile_TextChanged

		/// <summary>
		/// This function adds messages to listbox (self defined).
		/// </summary>
		private bool listBox1_AddMessage( string strMessageText, bool bMessageIcon )
		{
			// The new message is selected so the list box scrolls to show the latest line; the
			// icon flag is accepted but not used.
			int nIndex = listBox1.Items.Add( strMessageText );
			listBox1.SetSelected( nIndex, true );
			return true;
		} // listBox1_AddMessage

		/// <summary>
		/// This function enables or disables dialog controls depending on the info.
		/// </summary>
		private void EnableDisableFields()
		{
			// Radio buttons are set from DatabaseId here because values loaded from the registry
			// never raise a Click; an id outside 0 to 2 leaves every control unchanged.
			switch( DatabaseId )
			{
				// Access Database
				case 0:
					dbTypeAccess.Checked = true;
					dbTypeMySQL.Checked = false;
					dbTypeMSSQL.Checked = false;

					dbName.Enabled = false;
					dbFile.Enabled = true;
					btnSelectDb.Enabled = true;
					btnCompactDb.Enabled = true;
					break;

				// MySQL server
				case 1:
					dbTypeAccess.Checked = false;
					dbTypeMySQL.Checked = true;
					dbTypeMSSQL.Checked = false;

					dbName.Enabled = true;
					dbFile.Enabled = false;
					btnSelectDb.Enabled = false;
					btnCompactDb.Enabled = false;
					break;

				// Microsoft SQL Server
				case 2:
					dbTypeAccess.Checked = false;
					dbTypeMySQL.Checked = false;
					dbTypeMSSQL.Checked = true;

					dbName.Enabled = true;
					dbFile.Enabled = false;
					btnSelectDb.Enabled = false;
					btnCompactDb.Enabled = false;
					break;
			} // switch dbtype

		} // EnableDisableFields

		/// <summary>
		/// This function calls the opendialog box for selecting access db file.
		/// </summary>
		private void btnSelectDb_Click( object sender, EventArgs e )
		{
			//initial directory
			string strDir = DatabaseFile;
			// The stored path is split on backslashes only, so forward slashes in a path are
			// treated as part of one segment.
			string[] strPart = strDir.Split( '\\' ); // directories length
			int nLength = strPart.Length;

			// don't add starting the program from debug or release folder during development of this program
			if ( ((strPart[strPart.Length-1] == "Debug") || (strPart[strPart.Length-1] == "Release")) && (strPart[strPart.Length-2] == "bin") )
				nLength = strPart.Length - 2; 

			string strNewDir = "";
			// The loop stops one short of nLength so the last segment, the file name, is not part
			// of the directory; for C:\Data\cd.mdb it yields C:\Data\.
			for ( int i = 0; i < (nLength - 1); i++ )
				strNewDir += strPart[i] + @"\"; 

			ofd.InitialDirectory = strNewDir;
			// The file name is always the last segment of the full path, even when the Debug or
			// Release trim shortened the directory.
			ofd.FileName = strPart[strPart.Length-1];

			//filter for fileextentions
			ofd.Filter = Resourcen.strFileAccess + "|" + Resourcen.strFileAll;
			ofd.FilterIndex = 1;

			// if user gives ok, store the result into the textbox
			DialogResult Result = ofd.ShowDialog();
			if ( Result == DialogResult.OK )
			{
				DatabaseFile = ofd.FileName;
				dbFile.Text = DatabaseFile;
			} // if

		} // btnSelectDb_Click

		/// <summary>
		/// This function creates the database and CD table in Access, MySQL or MSSQL.
		/// </summary>
		private void btnCreateDb_Click( object sender, EventArgs e )
		{
			// The connection is closed before a drop or create, because the target database can be
			// in use by this connection.
			if ( m_adCON.State != 0 ) 
				m_adCON.Close();

			// if database exists delete without sending the file to the recycle bin
			if ( IsDatabaseExisting() )
			{
				string strMessage = Resourcen.strDatabaseExists;
				DialogResult Answer = MessageBox.Show( strMessage, m_cChild.Text,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );

				//user does not want to delete table
				if ( Answer == DialogResult.No ) 
					return;

				// delete database
				if( Answer == DialogResult.Yes )
					DropDatabase();
			} // if

			//database was created, fill it with the CD table and it's fields
			if ( CreateDatabase() )
			{
				// The new MySQL or SQL Server database must be selected with USE before the tables
				// are created; otherwise they would be created in the current default database.
				UseDatabase(); // use the selected database
				CreateTables(); 
			} // if

		} // btnCreateDb_Click

		/// <summary>
		/// Compacts the Access database file to collect disk space after deleting rows.
		/// </summary>
		/// <remarks>
		/// This works only for AccessDB right now.
		/// MySQL and MSSQL Server require to much effort because of SKIP GROUP Feature of mySQL and SQL Server has no
		/// database file attached. This function required the Microsoft JET and Replication Objects 2.1 library.
		/// </remarks>
		private void btnCompactDb_Click( object sender, EventArgs e )
		{
			try
			{
				// Compacting writes a copy next to the source with "1" added to the name, for
				// example C:\Data\cd.mdb becomes C:\Data\cd1.mdb; any file already at that name
				// counts as the result.
				string strSourceDb = DatabaseFile; // store source database in temporary string
				string strFileName = Path.GetFileNameWithoutExtension( strSourceDb );
				string strExtension = Path.GetExtension( strSourceDb );
				string strDirPath = Path.GetDirectoryName( strSourceDb );
				string strTargetDb = strDirPath + @"\" + strFileName + "1" + strExtension;

				// if database file does not exist, we back out
				if ( File.Exists( strSourceDb ) ) 
				{
					// the page's open connection would keep the source in use
					if ( m_adCON.State != 0 ) 
						m_adCON.Close();

					JetEngine je = new JetEngineClass(); // create the jetengine object

					// JRO requires the connection string in a semicolon terminated format
					string strSourceBuffer = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + strSourceDb + ";";
					string strTargetBuffer = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + strTargetDb + ";";
					
					// compact to another file and rename files after performed
					je.CompactDatabase( strSourceBuffer, strTargetBuffer );
				} // if

				// The original is replaced only when the compacted copy exists; a failed
				// CompactDatabase throws before this point and leaves the source untouched.
				if ( File.Exists( strTargetDb ) ) 
				{
					// Delete and Move are not atomic; if Move fails, only the file with the "1"
					// name remains.
					File.Delete( strSourceDb );
					File.Move( strTargetDb, strSourceDb );
					listBox1_AddMessage( Resourcen.strDatabaseCompacted, true );
				} // if
			}
			catch ( Exception ex ) // display any error
			{
				MessageBox.Show( ex.Message, m_cChild.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
			} // try catch

		} // btnCompactDb_Click

		#endregion
		#region Private Database functions

		/// <summary>
		/// This function checks if database exists.
		/// </summary>
		/// <returns>True if table exists.</returns>
		internal bool IsDatabaseExisting()
		{
			string strMessage;
			bool bResult = DoesDatabaseExist( out strMessage );

			listBox1_AddMessage( strMessage, bResult );

			return bResult;
		} // function IsDatabaseExisting

		/// <summary>
		/// This function deletes a database.
		/// </summary>
		/// <returns>True on success.</returns>
		private bool DropDatabase()
		{
			bool bResult = false;

			string strMessage = "";
			string strSQL = "";

			switch( DatabaseId )
			{
				// Access database
				case 0:
					// Access has no DROP DATABASE, so the file itself is removed through the shell
					// recycle helper.
					bResult = cCommon.SendToRecycler( this.Handle, DatabaseFile, true, false );

					if ( bResult )
						strMessage = Resourcen.strDatabaseDeleted + ": " + DatabaseFile;
					else 
						strMessage = Resourcen.strUnableToDeleteDatabase + ": " + DatabaseFile;
					break;

				// MySQL database
				case 1:
					// QuoteName uses backticks for MySQL and brackets for SQL Server, so a name
					// holding quote characters cannot end the statement early.
					strSQL = "DROP DATABASE " + QuoteName( DatabaseName );
					bResult = ExecuteSQL( strSQL, out strMessage );
					
					if ( bResult )
						strMessage = Resourcen.strDatabaseDeleted + ": " + DatabaseName;
					break;

				// MS SQL Server dabase
				case 2:
					strSQL = "DROP DATABASE " + QuoteName( DatabaseName );
					bResult = ExecuteSQL( strSQL, out strMessage );	
				
					if ( bResult )
						strMessage = Resourcen.strDatabaseDeleted + ": " + DatabaseName;
					break;

			} // case

			listBox1_AddMessage( strMessage, bResult );

			return bResult;
		} // function DropDatabase

		/// <summary>
		/// This function creates a database.
		/// </summary>
		/// <returns>True on success.</returns>
		private bool CreateDatabase()
		{
			bool bResult = false;

			string strMessage = "";
			string strSQL = "";

			switch( DatabaseId )
			{
				// Access database
				case 0:
					string exePath = Application.StartupPath;
					string[] strPart = exePath.Split( '\\' ); // directories length
					int nLength = strPart.Length;

					// don't add starting the program from debug or release folder during development of this program
					if ( ((strPart[strPart.Length-1] == "Debug") || (strPart[strPart.Length-1] == "Release")) && (strPart[strPart.Length-2] == "bin") )
						nLength = strPart.Length - 2; 

					string strNewDir = "";
					// Unlike btnSelectDb_Click, this loop keeps every remaining segment, because
					// StartupPath is a folder and has no file name.
					for ( int i = 0; i < nLength; i++ )
						strNewDir += strPart[i] + @"\"; 

					// A new Access database is a copy of the template Data\OptionsDatabase.mdb
					// below the program folder, not one built by SQL.
					bResult = cCommon.CopyOrMoveFiles( this.Handle, strNewDir + @"Data\OptionsDatabase.mdb", DatabaseFile, FileOps.FO_COPY, false );
					
					if ( bResult )
						strMessage = Resourcen.strDatabaseCreated + ": " + DatabaseFile;
					else 
						strMessage = Resourcen.strUnableToCreateDatabase + ": " + DatabaseFile;
					break;

				// MySQL database
				case 1:
					// The database is created as utf8 so text in the catalogue keeps non-ASCII
					// characters; the tables below also use utf8.
					strSQL = "CREATE DATABASE " + QuoteName( DatabaseName ) + " CHARACTER SET utf8 COLLATE utf8_general_ci;";
					bResult = ExecuteSQL( strSQL, out strMessage );
					
					if ( bResult )
						strMessage = Resourcen.strDatabaseCreated + ": " + DatabaseName;
					break;

				// MSSQL Server database
				case 2:
					strSQL = "CREATE DATABASE " + QuoteName( DatabaseName );
					bResult = ExecuteSQL( strSQL, out strMessage );
					
					if ( bResult )
						strMessage = Resourcen.strDatabaseCreated + ": " + DatabaseName;
					break;

			} // case

			listBox1_AddMessage( strMessage, bResult );

			return bResult;
		} // function CreateDatabase

		/// <Summary>
		/// This function creates the tables CD and Song to the database. 
		/// </Summary>
		/// <returns>True on success.</returns>
		private bool CreateTables()
		{
			bool bResult;

			// create the tables
			bResult = CreateTableCD( "CD" ); // create CD table
			if ( !bResult ) return false;

			// Song takes its parent name from the second argument, but its own column is named
			// CD_Id by fixed text, so the parent must be called CD.
			bResult = CreateTableSong( "Song", "CD" ); // create Song table, must setup foreign key constraint in song table
			if ( !bResult ) return false;

			// create the fields
			bResult = CreateFields( "CD", "Query", "MEMO" );
			if ( !bResult ) return false;

			bResult = CreateFields( "CD", "Artist", "MEMO" );
			if ( !bResult ) return false;

			bResult = CreateFields( "CD", "Album", "MEMO" );
			if ( !bResult ) return false;

			bResult = CreateFields( "CD", "Genre", "TEXT", 20 );
			if ( !bResult ) return false;

			bResult = CreateFields( "CD", "Year", "TEXT", 4 );
			if ( !bResult ) return false;

			bResult = CreateFields( "CD", "Tracks", "INT" );
			if ( !bResult ) return false;

			bResult = CreateFields( "CD", "TotalTime", "INT" );
			if ( !bResult ) return false;

			bResult = CreateFields( "CD", "Date", "DATE" );
			if ( !bResult ) return false;

			bResult = CreateFields( "CD", "Comment", "MEMO" );
			if ( !bResult ) return false;

			bResult = CreateFields( "CD", "Type", "TEXT", 2 );
			if ( !bResult ) return false;

			bResult = CreateFields( "Song", "Song", "MEMO" );
			if ( !bResult ) return false;

			bResult = CreateFields( "Song", "SongTime", "INT" );
			if ( !bResult ) return false;

			bResult = CreateFields( "Song", "SongDate", "DATE" );
			if ( !bResult ) return false;

			bResult = CreateFields( "Song", "SongComment", "MEMO" );
			if ( !bResult ) return false;

			return true;
		} // function CreateTables

		/// <summary>
		/// This function creates the CD table to the database. 
		/// </summary>
		/// <returns>True on success.</returns>
		private bool CreateTableCD( string strTable )
		{
			bool bResult = false;
			
			string strMessage = "";
			string strSQL = "";

			// fields automatically generated
			string strF = "";
			string strP = "";
			string strK = "";

			switch( DatabaseId )
			{
				// Access database
				case 0:
					// The key column name is the table name plus "_Id", so the CD table gets
					// CD_Id, which ExecSQL later reads back by name.
					strSQL = "CREATE TABLE " + strTable + " (" + strF + " " + strTable + "_Id AUTOINCREMENT, PRIMARY KEY (" + strP + " " + strTable + "_Id) " + strK + "); ";
					bResult = ExecuteSQL( strSQL, out strMessage );

					if ( bResult ) 
						strMessage = Resourcen.strTableCreated + ": " + strTable;
					break;

				// MySQL database
				case 1:
					strSQL = "CREATE TABLE " + strTable + " (" + strF + " " + strTable + "_Id INT(10) NOT NULL AUTO_INCREMENT, PRIMARY KEY ("
						+ strP + " " + strTable + "_Id) " + strK + ") ENGINE = INNODB CHARACTER SET utf8 COLLATE utf8_general_ci;";
					bResult = ExecuteSQL( strSQL, out strMessage );

					if ( bResult )
						strMessage = Resourcen.strTableCreated + ": " + strTable;
					break;

				// MSSLQ Server database
				case 2:
					strSQL = "CREATE TABLE " + strTable + " (" + strF + " " + strTable 
						+ "_Id INT NOT NULL IDENTITY(1,1), CONSTRAINT UPKCL_" + strTable + " PRIMARY KEY CLUSTERED ("
						+ strP + " " + strTable + "_Id) " + strK + ")";
					bResult = ExecuteSQL( strSQL, out strMessage );

					if ( bResult )
						strMessage = Resourcen.strTableCreated + ": " + strTable;
					break;

			} // case

			// Success is not listed here; only the failure message with the provider error is
			// shown.
			if( !bResult )
				listBox1_AddMessage( strMessage, bResult );

			return bResult;
		} // function CreateTableCD

		/// <summary>
		/// This function creates the Song table to the database.
		/// </summary>
		/// <returns>True on success.</returns>
		private bool CreateTableSong( string strTable, string strReference )
		{
			bool bResult = false;
			
			string strMessage = "";
			string strSQL = "";

			// fields automatically generated
			string strF;
			string strP;
			string strK = "";

			switch( DatabaseId )
			{
				// Access database
				case 0:
					strF = "CD_Id INTEGER, ";
					strP = "CD_Id ";
					strK = ", FOREIGN KEY (" + strReference + "_Id) REFERENCES " + strReference + "(" + strReference
						+ "_Id) ON DELETE CASCADE ON UPDATE CASCADE";

					// The Song key is made of Song_Id and CD_Id, and deleting or updating a CD
					// cascades to its songs.
					strSQL = "CREATE TABLE " + strTable + " (" + strF + " " + strTable + "_Id AUTOINCREMENT, PRIMARY KEY (" + strTable + "_Id, "
						+ strP + ") " + strK + "); ";
					bResult = ExecuteSQL( strSQL, out strMessage );

					if ( bResult ) 
						strMessage = Resourcen.strTableCreated + ": " + strTable;
					break;

				// MySQL database
				case 1:
					strF = "CD_Id INT(10) NOT NULL, ";
					strP = "CD_Id ";
					strK = ", FOREIGN KEY (" + strReference + "_Id) REFERENCES " + strReference + "(" + strReference + "_Id) ON DELETE CASCADE ON UPDATE CASCADE";

					strSQL = "CREATE TABLE " + strTable + " (" + strF + " " + strTable + "_Id INT(10) NOT NULL AUTO_INCREMENT, PRIMARY KEY ("
						+ strTable + "_Id, " + strP + ") " + strK + ") ENGINE = INNODB CHARACTER SET utf8 COLLATE utf8_general_ci;";
					bResult = ExecuteSQL( strSQL, out strMessage );

					if ( bResult )
						strMessage = Resourcen.strTableCreated + ": " + strTable;
					break;

				// MSSLQ Server database
				case 2:
					strF = "CD_Id INT, ";
					strP = "CD_Id ";
					strK = ", FOREIGN KEY (" + strReference + "_Id) REFERENCES " + strReference + "(" + strReference + "_Id) ON DELETE CASCADE ON UPDATE CASCADE";

					strSQL = "CREATE TABLE " + strTable + " (" + strF + " " + strTable 
						+ "_Id INT NOT NULL IDENTITY(1,1), CONSTRAINT UPKCL_" + strTable + " PRIMARY KEY CLUSTERED ("
						+ strTable + "_Id, " + strP + ") " + strK + ")";
					bResult = ExecuteSQL( strSQL, out strMessage );

					if ( bResult )
						strMessage = Resourcen.strTableCreated + ": " + strTable;
					break;

			} // case

			if( !bResult )
				listBox1_AddMessage( strMessage, bResult );

			return bResult;
		} // function CreateTableSong

		/// <summary>
		/// This function creates fields in the CD table of database.
		/// </summary>
		/// <returns>True on success.</returns>
		private bool CreateFields( string strTable, string strField, string strType, params int[] nLength )
		{
			bool bResult = false;

			string strMessage = "";
			string strSQL = "";

			switch( DatabaseId )
			{
				//Access Database
				case 0:
					// Only Access wraps the column name in brackets; MySQL and SQL Server take it
					// as written, so names must be valid there without quoting.
					strSQL = "ALTER TABLE " + strTable + " ADD COLUMN [" + strField + "] ";

					// An unknown type name adds no type to the statement, so the ALTER fails at
					// the server.
					if ( strType == "MEMO" ) strSQL += "MEMO NULL; ";
					if ( strType == "TEXT" ) strSQL = strSQL + "TEXT(" + nLength[0] + ") NULL; ";
					if ( strType == "DATE" ) strSQL += "DATE NULL; ";
					if ( strType == "INT" ) strSQL += "INTEGER NULL; ";

					bResult = ExecuteSQL( strSQL, out strMessage );

					if ( bResult ) strMessage = Resourcen.strField + " " + strField + " " + Resourcen.strCreated + " in " + Resourcen.strTable + " " + strTable;
					break;

				//MySQL Database
				case 1:
					strSQL = "ALTER TABLE " + strTable + " ADD " + strField + " ";

					if ( strType == "MEMO" ) strSQL += "LONGTEXT NULL; ";
					if ( strType == "TEXT" ) strSQL = strSQL + "VARCHAR(" + nLength[0] + ") NULL; ";
					if ( strType == "DATE" ) strSQL += "DATETIME NULL; ";
					if ( strType == "INT" ) strSQL += "INT(10) NULL; ";

					bResult = ExecuteSQL( strSQL, out strMessage );

					if ( bResult ) strMessage = Resourcen.strField + " " + strField + " " + Resourcen.strCreated + " in " + Resourcen.strTable + " " + strTable;
					break;

				//MSSQL Server Database
				case 2:
					strSQL = "ALTER TABLE " + strTable + " ADD " + strField + " ";

					if ( strType == "MEMO" ) strSQL += "NTEXT NULL; ";
					if ( strType == "TEXT" ) strSQL = strSQL + "NVARCHAR(" + nLength[0] + ") NULL; ";
					if ( strType == "DATE" ) strSQL += "DATETIME NULL; ";
					if ( strType == "INT" ) strSQL += "INT NULL; ";

					bResult = ExecuteSQL( strSQL, out strMessage );

					if ( bResult ) strMessage = Resourcen.strField + " " + strField + " " + Resourcen.strCreated + " in " + Resourcen.strTable + " " + strTable;
					break;

			} // case

			// One length or none lists a failure; two lengths, as in cOptionsDatabaseInitialize,
			// keep an expected failure quiet.
			if ( nLength.Length < 2 )
				if( !bResult )
					listBox1_AddMessage( strMessage, bResult );

			return bResult;
		} // function CreateFields

		/// <summary>
		/// This function quotes a database name for use as an identifier in SQL commands.
		/// </summary>
		/// <param name="strName">database name</param>
		/// <returns>quoted database name</returns>
		private static string QuoteName( string strName )
		{
			// A null name becomes an empty quoted identifier, `` or [], which the server then
			// rejects.
			strName = strName ?? "";

			// The quoting style follows the static type id at call time, so the id must be set
			// before SQL is built.
			if ( DatabaseId == 1 )
				return "`" + strName.Replace( "`", "``" ) + "`";

			return "[" + strName.Replace( "]", "]]" ) + "]";
		} // function QuoteName
		
		#endregion
		#region Public Database functions

		/// <summary>
		/// This function executes a query in the database.
		/// </summary>
		/// <remarks>
		/// It is less treffic extensive function than ExecSQL( strSQL, out adRS, out s),
		/// because no dataset is requested.
		/// </remarks>
		/// <param name="strSQL">string containing SQL command</param>
		/// <param name="s">output string containing message or error description</param>
		/// <returns><c>true</c> on success, <c>false</c> if any error occured.</returns>
		internal static bool ExecSQL( string strSQL, out string s )
		{
			// Each call sends USE again, because the static connection can have been closed and
			// reopened, or the selection changed, since the last query.
			UseDatabase(); // use the selected database

			bool bResult = false;			
			s = "";

			// connection to the database
			if ( m_adCON.State == 0 )
			{
				try
				{
					// The connection is opened lazily on first use and kept open; it is closed
					// when the tab is left and when settings change.
					m_adCON.Open( m_strConnection, "", "", (int)ConnectModeEnum.adModeUnknown );
					bResult = true;
				}
				catch ( Exception ex )
				{
					s = ex.Source + ": " + ex.Message;
					bResult = false;
				} // try catch

				if ( !bResult ) 
					return bResult;
			} // if

			Recordset adRS = new Recordset();

			try
			{
				// lock type affects the speed and is kept on a low level for performance reasons
				adRS.Open( strSQL, m_adCON, CursorTypeEnum.adOpenKeyset, LockTypeEnum.adLockOptimistic, 0 );
				bResult = true;
			}
			catch ( Exception ex )
			{
				s = ex.Source + ": " + ex.Message;
				bResult = false;
			}
			finally // always close recordset after use
			{
				if ( adRS.State != 0 ) 
					adRS.Close();
			} // try catch

			return bResult;
		} // function ExecSQL ( strSQL, out s )

		/// <summary>
		/// This function executes a query in the database.
		/// </summary>
		/// <remarks>
		/// It is less treffic extensive function than ExecSQL( strSQL, out adRS, out s),
		/// because no dataset is requested.
		/// </remarks>
		/// <param name="strSQL">string containing SQL command</param>
		/// <param name="s">output string containing message or error description</param>
		/// <returns><c>true</c> on success, <c>false</c> if any error occured.</returns>
		internal static bool ExecSQL( string strSQL, out uint nId, out string s )
		{
			UseDatabase(); // use the selected database

			bool bResult = false;			
			s = "";
			nId = 0;

			// connection to the database
			if ( m_adCON.State == 0 )
			{
				try
				{
					m_adCON.Open( m_strConnection, "", "", (int)ConnectModeEnum.adModeUnknown );
					bResult = true;
				}
				catch ( Exception ex )
				{
					s = ex.Source + ": " + ex.Message;
					bResult = false;
				} // try catch

				if ( !bResult ) 
					return bResult;

			} // if

			Recordset adRS = new Recordset();

			try
			{
				// lock type affects the speed and is kept on a low level for performance reasons
				adRS.Open( strSQL, m_adCON, CursorTypeEnum.adOpenKeyset, LockTypeEnum.adLockOptimistic, 0 );
				bResult = true; 

				// State 1 means the statement returned rows; the caller's query must return a
				// column named CD_ID, read from the current row.
				if ( adRS.State == 1 )
					nId = Convert.ToUInt32( adRS.Fields["CD_ID"].Value ); // retrieve id 
			}
			catch ( Exception ex )
			{
				s = ex.Source + ": " + ex.Message;
				bResult = false;
			}
			finally // always close recordset after use
			{
				if ( adRS.State != 0 ) 
					adRS.Close();
			} // try catch

			return bResult;
		} // function ExecSQL ( strSQL, out s )

		/// <summary>
		/// This function executes a query in the database.
		/// </summary>
		/// <param name="strSQL">string containing SQL command</param>
		/// <param name="s">output string containing message or error description</param>
		/// <returns><c>true</c> on success, <c>false</c> if any error occured.</returns>
		internal static bool ExecSQL( string strSQL, out Recordset adRS, out string s )
		{
			UseDatabase(); // use the selected database

			bool bResult = false;			
			s = "";
			adRS = null;

			// connection to the database
			if ( m_adCON.State == 0 )
			{
				try
				{
					m_adCON.Open( m_strConnection, "", "", (int)ConnectModeEnum.adModeUnknown );
					bResult = true;
				}
				catch ( Exception ex )
				{
					s = ex.Source + ": " + ex.Message;
					bResult = false;
				} // try catch

				if ( !bResult ) 
					return bResult;

			} // if

			// The caller owns the open recordset and must close it; on failure a recordset object
			// is still returned with false.
			adRS = new Recordset();
			
			try
			{
				// lock type affects the speed and is kept on a low level for performance reasons
				adRS.Open( strSQL, m_adCON, CursorTypeEnum.adOpenKeyset, LockTypeEnum.adLockOptimistic, 0 );
				bResult = true;
			}
			catch ( Exception ex )
			{
				s = ex.Source + ": " + ex.Message;
				bResult = false;
			} // try catch

			// don't close recordset, because the user want to examine the content

			return bResult;
		} // function ExecSQL ( strSQL, out adRS, out s )

		/// <summary>
		/// This function executes a query in the database.
		/// </summary>
		/// <remarks>
		/// It is an internal function for this class, because it does not use 
		/// recordsets as input or output.
		/// </remarks>
		/// <param name="strSQL">string containing SQL command</param>
		/// <param name="s">output string containing message or error description</param>
		/// <returns><c>true</c> on success, <c>false</c> if any error occured.</returns>
		private static bool ExecutSQL( string strSQL, out string s )
		{
			// Unlike ExecSQL, this does not call UseDatabase, so UseDatabase can call it without
			// recursing.
			bool bResult = false;			
			s = "";

			// connection to the database
			if ( m_adCON.State == 0 )
			{
				try
				{
					m_adCON.Open( m_strConnection, "", "", (int)ConnectModeEnum.adModeUnknown );
					bResult = true;
				}
				catch ( Exception ex )
				{
					s = ex.Source + ": " + ex.Message;
					bResult = false;
				} // try catch

				if ( !bResult ) 
					return bResult;

			} // if

			Recordset adRS = new Recordset();

			try
			{
				//lock type affects the speed and is kept on a low level for performance reasons
				adRS.Open( strSQL, m_adCON, CursorTypeEnum.adOpenKeyset, LockTypeEnum.adLockOptimistic, 0 );
				bResult = true;
			}
			catch ( Exception ex )
			{
				s = ex.Source + ": " + ex.Message;
				bResult = false;
			}
			finally
			{
				if ( adRS.State != 0 ) 
					adRS.Close();
			} // try catch

			return bResult;
		} // function ExecutSQL ( strSQL, out s)

		/// <summary>
		/// This function translates certain necessary characters from a query.
		/// </summary>
		/// <param name="str">string containing database query</param>
		/// <returns>translated database query</returns>
		public static string TranslateQuote( string str )
		{
			// Single quotes are doubled for string literals; for MySQL backslashes are doubled
			// too, because MySQL treats them as escapes by default, so O'Neil becomes O''Neil.
			str = str.Replace( "'", "''" );

			if ( m_nDatabaseId == 1 )
				str = str.Replace( @"\", @"\\" );

			return str;
		} // function TranslateQuote

		/// <summary>
		/// This function embeds a SQL string in quotes.
		/// </summary>
		/// <param name="str">string containing SQL command</param>
		/// <returns>string containing SQL command embedded in quotes</returns>
		public static string EmbedQuote( string str )
		{
			// An empty value becomes a single space in quotes, so an empty input is not stored as
			// an empty string.
			if ( str != "" ) 
				str = "'" + str + "'";
			else 
				str = "' '"; // empty fields are not possible, because then strings would be cheaped together

			return str;
		} // function EmbedQuote

		/// <summary>
		/// This function checks if database exists.
		/// </summary>
		/// <returns>True if database exists.</returns>
		internal static bool DoesDatabaseExist( out string strMessage )
		{
			bool bOK = false;
			strMessage = "";

			string strSQL = "";
			Recordset adRS;

			switch( DatabaseId )
			{
				case 0: // verify existence of dabase file
					FileInfo fi = new FileInfo( DatabaseFile );
					bOK = fi.Exists;

					if ( bOK ) 
						strMessage = Resourcen.strDatabaseExisting + ": " + DatabaseFile;
					else 
						strMessage = Resourcen.strDatabaseNotExisting + ": " + DatabaseFile;
					break;

				case 1: // MySQL database
					// TranslateQuote escapes the name for a string literal, and for MySQL it also
					// doubles backslashes; LIKE still treats % and _ as wildcards.
					strSQL = "SHOW DATABASES LIKE '" + TranslateQuote( DatabaseName ) + "'";
					// The database exists when the statement returns a row.
					bOK = ExecSQL( strSQL, out adRS, out strMessage ) && !adRS.EOF;
					if ( adRS != null && adRS.State != 0 )
						adRS.Close();

					if ( bOK )
						strMessage = Resourcen.strDatabaseExisting + ": " + DatabaseName;
					else if ( strMessage == "" )
						strMessage = Resourcen.strDatabaseNotExisting + ": " + DatabaseName;
					break;

				case 2: // Microsoft SQL Server database
					strSQL = "SELECT * FROM SYS.DATABASES WHERE NAME='" + TranslateQuote( DatabaseName ) + "'";
					bOK = ExecSQL( strSQL, out adRS, out strMessage ) && !adRS.EOF;
					if ( adRS != null && adRS.State != 0 )
						adRS.Close();

					if ( bOK )
						strMessage = Resourcen.strDatabaseExisting + ": " + DatabaseName;
					else if ( strMessage == "" )
						strMessage = Resourcen.strDatabaseNotExisting + ": " + DatabaseName;
					break;

			} // case

			return bOK;
		} // function DoesDatabaseExist

		/// <summary>
		/// This function uses database before using it.
		/// </summary>
		/// <returns>True on success.</returns>
		private static bool UseDatabase()
		{
			bool bResult = false;

			string strMessage = "";
			string strSQL = "";

			switch( DatabaseId )
			{
				case 0: // Access only one database per connection, no handling required
					break;

				case 1: // MySQL use database and set some parameters of the dabase
					strSQL = "USE " + QuoteName( DatabaseName ) + "; ";
					// Only the last result is returned, so a failed USE is hidden when the SET
					// afterwards succeeds.
					bResult = ExecutSQL( strSQL, out strMessage );

					strSQL = "SET OPTION SQL_LOG_UPDATE=0,SQL_LOG_OFF=1; "; ;
					bResult = ExecutSQL( strSQL, out strMessage );
					break;

				case 2: // MSSQL Server use database and set some parameters of the dabase
					strSQL = "USE " + QuoteName( DatabaseName ) + "; ";
					bResult = ExecutSQL( strSQL, out strMessage );

					// The year-month-day order makes date strings in queries read the same way
					// whatever the server language.
					strSQL = "SET DATEFORMAT ymd; "; ;
					bResult = ExecutSQL( strSQL, out strMessage );
					break;

			} // case

			return bResult;
		} // function UseDatabase
		
		/// <summary>
		/// This function closes the database and clears the ado database connection.
		/// </summary>
		/// <param name="strMessage">Result is stored in the output string strMessage</param>
		/// <returns>True on success.</returns>
		internal static bool CloseDatabase( out string strMessage )
		{
			strMessage = "";

			if ( m_adCON.State != 0 ) 
				m_adCON.Close();

			return true;
		} // function CloseDatabase

		/// <summary>
		/// This function executes a query in a database and stores the result of recordset in the string s.
		/// </summary>
		/// <param name="strSQL">string containing SQL command</param>
		/// <param name="s">Result is stored in the output string s.</param>
		/// <returns>True on success.</returns>
		private bool ExecuteSQL( string strSQL, out string s )
		{
			bool bResult = false;			
			s = "";

			// connection to the database
			if ( m_adCON.State == 0 )
			{
				try
				{
					m_adCON.Open( m_strConnection, "", "", (int)ConnectModeEnum.adModeUnknown );
					bResult = true;
				}
				catch ( Exception ex )
				{
					s = ex.Source + ": " + ex.Message;
					bResult = false;
				} // try catch

				if ( !bResult ) 
					return bResult;
			} // if


			Recordset adRS = new Recordset();

			try
			{
				//lock type affects the speed and is kept on a low (realtime) level for performance reasons
				adRS.Open( strSQL, m_adCON, CursorTypeEnum.adOpenKeyset, LockTypeEnum.adLockOptimistic, 0 );
				bResult = true;
			}
			catch ( Exception ex )
			{
				s = ex.Source + ": " + ex.Message;
				bResult = false;
			}
			finally
			{
				if ( adRS.State != 0 ) 
					adRS.Close();
			} // try catch

			return bResult;
		} // function ExecuteSQL

		/// <summary>
		/// This function builds the connection strings for each database type.
		/// </summary>
		private void BuildConnectionString()
		{
			// close the connection and destroy database object
			if ( m_adCON.State != 0 ) 
			{
				// A fresh ADODB connection replaces the closed one so nothing from the old
				// provider session carries over.
				m_adCON.Close();

				// create new database connection to clear ado past
				m_adCON = new ADODB.Connection(); 
			} // if

			switch( DatabaseId )
			{
				// Access database connection string
				case 0:
					// The Access file path is placed into the connection string without escaping,
					// so a semicolon in the path would split the string.
					m_strConnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + DatabaseFile + ";Jet OLEDB:Database;";
					break;

				// MySQL Server connection string
				case 1:
					// MySQL always connects to the local server as root with an empty password;
					// the database is chosen later through USE.
					m_strConnection = "DRIVER={MySQL ODBC 3.51 Driver};SERVER=localhost;USER=root;PASSWORD=;OPTION=3;";
					break;

				// MS SQL Server connection string
				case 2:
					// SQL Server is the default instance on this computer with Windows
					// authentication; the database is again chosen through USE.
					m_strConnection = "Provider=sqloledb;Data Source=" + SystemInformation.ComputerName + ";Integrated Security=SSPI;";
					break;

			} // note: no database is used if no database name is specified
		} // function BuildConnectionString
		
		#endregion
		#region Tab page control: Toolbar

		private void btnSelectDb_MouseEnter( object sender, EventArgs e )
		{
			toolTip1.Active = true;
		} // btnSelectDb_MouseEnter

		private void btnSelectDb_MouseHover( object sender, EventArgs e )
		{
			// The tooltip is placed relative to the control so it appears just above and right of
			// the button.
			toolTip1.Show( Resourcen.strSelectDb, this, btnSelectDb.Location.X + 10, btnSelectDb.Location.Y - 15 );
		} // btnSelectDb_MouseHover

		private void btnSelectDb_MouseLeave( object sender, System.EventArgs e )
		{
			toolTip1.Active = false;
		} // btnSelectDb_MouseLeave

		#endregion
		#region Delegates for event constructor

		// delegate declaration
		public delegate void MessageHandler( object sender, string strMessage, bool bError, params bool[] bNonRemovable );

		// event declaration
		public event MessageHandler OnMessage;

		/// <summary>
		/// This function is connected to constructor statement.
		/// </summary>
		private void FireMessage( object sender, string strMessage, bool bError,  params bool[] bNonRemovable )
		{
			if ( OnMessage != null )
			{
				// The params array is passed on as is, so the receiving handler gets the same
				// array, possibly empty.
				OnMessage( sender, strMessage, bError, bNonRemovable );
			} // if
		} // function FireMessage

		/// <summary>
		/// This function is triggered by several events in order to refresh the connected client.
		/// </summary>
		private void FireMessage( string strMessage, bool bError,  params bool[] bNonRemovable )
		{
			FireMessage( this, strMessage, bError, bNonRemovable );
		} // function FireMessage

		#endregion
		#region Private Registry Functions

		/// <summary>
		/// The type id, name and file are static and shared with the static SQL helpers, so every
		/// instance of this page sees the same selection.
		/// </summary>
		private static int DatabaseId
		{
			// id == 0 for Access database
			// id == 1 for MySQL database
			// id == 2 for Microsoft SQL Server database
			get { return m_nDatabaseId; }
			set { m_nDatabaseId = value; }
		} // DatabaseId

		private int RegistryDatabaseId
		{
			get
			{
				int nValue = m_nDatabaseId;

				RegistryKey readKey = Registry.CurrentUser.OpenSubKey( m_cParent.RegistryKey + @"\" + m_cParent.ProgramName );
				if (readKey != null)
				{
					OptionsTrace.writeTrace( OptionsTrace.debug, "Key " + readKey.Name );
					// The cast expects a DWord; a value of another kind under DatabaseId would
					// throw here.
					nValue = (int)readKey.GetValue( "DatabaseId", nValue );
					readKey.Close();
				} // if

				OptionsTrace.writeTrace( OptionsTrace.debug, "DatabaseId = " + nValue );
				return nValue;
			} // get
			
			set
			{
				int nValue = value;

				// CreateSubKey opens the key or creates it, so the first save works on a new user
				// profile.
				RegistryKey writeKey = Registry.CurrentUser.CreateSubKey( m_cParent.RegistryKey + @"\" + m_cParent.ProgramName );
				writeKey.SetValue( "DatabaseId", nValue, RegistryValueKind.DWord );
				OptionsTrace.writeTrace( OptionsTrace.debug, "Key " + writeKey.Name + ", DatabaseId = " + nValue );
				writeKey.Close();
			} // set
		} // RegistryDatabaseId

		private static string DatabaseName
		{
			get { return m_strDatabaseName; }
			set { m_strDatabaseName = value;	}
		} // DatabaseName

		private string RegistryDatabaseName
		{
			get
			{
				string strValue = m_strDatabaseName;

				RegistryKey readKey = Registry.CurrentUser.OpenSubKey( m_cParent.RegistryKey + @"\" + m_cParent.ProgramName );
				if (readKey != null)
				{
					OptionsTrace.writeTrace( OptionsTrace.debug, "Key " + readKey.Name );
					// A missing value keeps the current in-memory name as default; a value of
					// non-string kind would make the cast throw.
					strValue = (string)readKey.GetValue( "DatabaseName", strValue );
					readKey.Close();
				} // if

				OptionsTrace.writeTrace( OptionsTrace.debug, "DatabaseName = " + strValue );
				return strValue;
			} // get	
			
			set
			{
				string strValue = value;

				RegistryKey writeKey = Registry.CurrentUser.CreateSubKey( m_cParent.RegistryKey + @"\" + m_cParent.ProgramName );
				writeKey.SetValue( "DatabaseName", strValue, RegistryValueKind.String );
				OptionsTrace.writeTrace( OptionsTrace.debug, "Key " + writeKey.Name + ", DatabaseName = " + strValue );
				writeKey.Close();
			} // set

		} // RegistryDatabaseName

		private static string DatabaseFile
		{
			get { return m_strDatabaseFile; }
			set { m_strDatabaseFile = value; }
		} // DatabaseFile

		private string RegistryDatabaseFile
		{
			get
			{
				string strValue = m_strDatabaseFile;
		
				RegistryKey readKey = Registry.CurrentUser.OpenSubKey( m_cParent.RegistryKey + @"\" + m_cParent.ProgramName );
				if (readKey != null)
				{
					OptionsTrace.writeTrace( OptionsTrace.debug, "Key " + readKey.Name );
					strValue = (string)readKey.GetValue( "DatabaseFile", strValue );
					readKey.Close();
				} // if

				OptionsTrace.writeTrace( OptionsTrace.debug, "DatabaseFile = " + strValue );
				return strValue;
			} // get	
			
			set
			{
				string strValue = value;

				RegistryKey writeKey = Registry.CurrentUser.CreateSubKey( m_cParent.RegistryKey + @"\" + m_cParent.ProgramName );
				writeKey.SetValue( "DatabaseFile", strValue, RegistryValueKind.String );
				OptionsTrace.writeTrace( OptionsTrace.debug, "Key " + writeKey.Name + ", DatabaseFile = " + strValue );
				writeKey.Close();
			} // set
		} // RegistryDatabaseFile

		#endregion
		#region Private Settings

		// initial database specific data
		private bool m_bEnabled = false;
		private bool m_bSecondCall = false;

		public static string m_strConnection = ""; // used for database connections via ADO
		private static ADODB.Connection m_adCON = new ADODB.Connection(); // static database connection
		public static int m_nDatabaseId = 0; // database type: 0 = Access, 1 = MySQL, 2 = MSSQL Server
		public static string m_strDatabaseName = ""; // name of the dabase
		/// <summary>
		/// By default the Access file sits in the user's application data folder, in a folder and
		/// file named after the executable, for example ...\CdDb\CdDb.mdb.
		/// </summary>
		public static string m_strDatabaseFile = cCommon.GetSpecialFolderPath( CSIDL.CSIDL_APPDATA ) + @"\"
			+ Path.GetFileNameWithoutExtension( Application.ExecutablePath ) + @"\"
			+ Path.GetFileNameWithoutExtension( Application.ExecutablePath ) + ".mdb"; // database path

		// instance of main program and child
		private Options m_cParent;
		private OptionsDialog m_cChild;

		#endregion
	}
}

// Stand-in for the COM library ADODB (Microsoft ActiveX Data Objects): Connection, Recordset, Fields
// and the enums that Options uses. The provider named in the connection string picks the real work:
//   Microsoft.Jet.OLEDB.4.0 -> a SQLite database in the Data Source file (Mono.Data.Sqlite),
//   DRIVER={...}            -> System.Data.Odbc over unixODBC (MariaDB through "MySQL ODBC 3.51 Driver"),
//   sqloledb                -> no SQL Server here: Open fails with a message saying so.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using Mono.Data.Sqlite;

namespace ADODB
{
	public enum ConnectModeEnum { adModeUnknown = 0 }

	public enum CursorTypeEnum { adOpenKeyset = 1 }

	public enum LockTypeEnum { adLockOptimistic = 3 }

	public enum ObjectStateEnum { adStateClosed = 0, adStateOpen = 1 }

	/// <summary>A connection to the database that the connection string names.</summary>
	public class Connection
	{
		internal DbConnection m_cDb;

		public int State
		{
			get { return m_cDb != null ? (int)ObjectStateEnum.adStateOpen : (int)ObjectStateEnum.adStateClosed; }
		}

		public void Open( string ConnectionString, string UserID, string Password, int Options )
		{
			if ( m_cDb != null )
				throw new InvalidOperationException( "The connection is already open." );

			Dictionary<string, string> keys = Parse( ConnectionString );
			string strProvider = Value( keys, "Provider" );
			string strDriver = Value( keys, "DRIVER" );

			if ( strProvider.StartsWith( "Microsoft.Jet.OLEDB", StringComparison.OrdinalIgnoreCase ) )
			{
				string strFile = DataSource( keys );
				// Jet opens existing files only; SQLite would create an empty one
				if ( !File.Exists( strFile ) )
					throw new FileNotFoundException( "Could not find file '" + strFile + "'.", strFile );

				SqliteConnection con = new SqliteConnection( "Data Source=" + strFile + ";Version=3;" );
				con.Open();
				try
				{
					// Jet enforces the FOREIGN KEY ... CASCADE rules of its tables
					using ( DbCommand cmd = con.CreateCommand() )
					{
						cmd.CommandText = "PRAGMA foreign_keys = ON;";
						cmd.ExecuteNonQuery();
					}
				}
				catch
				{
					con.Close();
					throw;
				}
				m_cDb = con;
			}
			else if ( strDriver != "" )
			{
				OdbcConnection con = new OdbcConnection( ConnectionString );
				con.Open();
				m_cDb = con;
			}
			else if ( strProvider.StartsWith( "sqloledb", StringComparison.OrdinalIgnoreCase ) )
				throw new InvalidOperationException( "SQL Server not available on this system: " + Value( keys, "Data Source" ) );
			else
				throw new ArgumentException( "Provider cannot be found: " + ConnectionString );
		}

		public void Close()
		{
			if ( m_cDb == null )
				throw new InvalidOperationException( "The connection is already closed." );

			m_cDb.Close();
			m_cDb.Dispose();
			m_cDb = null;
		}

		/// <summary>Splits "key=value;key;..." into its parts; a key without '=' gets an empty value.</summary>
		internal static Dictionary<string, string> Parse( string strConnection )
		{
			Dictionary<string, string> keys = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );
			foreach ( string strPart in ( strConnection ?? "" ).Split( ';' ) )
			{
				int n = strPart.IndexOf( '=' );
				string strKey = ( n < 0 ? strPart : strPart.Substring( 0, n ) ).Trim();
				if ( strKey != "" )
					keys[strKey] = n < 0 ? "" : strPart.Substring( n + 1 ).Trim();
			}
			return keys;
		}

		/// <summary>The Data Source file; Jet takes Windows paths, so backslashes are folder separators here too.</summary>
		internal static string DataSource( Dictionary<string, string> keys )
		{
			return Value( keys, "Data Source" ).Replace( '\\', Path.DirectorySeparatorChar );
		}

		internal static string Value( Dictionary<string, string> keys, string strKey )
		{
			string str;
			return keys.TryGetValue( strKey, out str ) ? str : "";
		}
	}
}

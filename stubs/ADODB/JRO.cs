// Stand-in for the COM library JRO (Microsoft Jet and Replication Objects 2.1): JetEngine.CompactDatabase
// for the Jet databases of the ADODB stand-in, which are SQLite files.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace JRO
{
	public class JetEngine
	{
		/// <summary>Writes a compacted copy of the source database to the destination's Data Source.</summary>
		public void CompactDatabase( string SourceConnection, string Destconnection )
		{
			string strSource = ADODB.Connection.DataSource( ADODB.Connection.Parse( SourceConnection ) );
			string strDest = ADODB.Connection.DataSource( ADODB.Connection.Parse( Destconnection ) );

			if ( !File.Exists( strSource ) )
				throw new FileNotFoundException( "Could not find file '" + strSource + "'.", strSource );
			if ( File.Exists( strDest ) )
				throw new IOException( "Database already exists: " + strDest );

			using ( SqliteConnection con = new SqliteConnection( "Data Source=" + strSource + ";Version=3;" ) )
			{
				con.Open();
				using ( SqliteCommand cmd = con.CreateCommand() )
				{
					cmd.CommandText = "VACUUM INTO @dest;";
					cmd.Parameters.Add( new SqliteParameter( "@dest", strDest ) );
					cmd.ExecuteNonQuery();
				}
			}
		}
	}

	public class JetEngineClass : JetEngine
	{
	}
}

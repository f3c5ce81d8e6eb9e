// Stand-in for the Jet SQL dialect on SQLite (part of the ADODB stand-in, see Connection.cs):
// only what SQLite rejects or would store wrongly is rewritten.
using System.Text.RegularExpressions;

namespace ADODB
{
	internal static class JetSql
	{
		private static readonly Regex s_rxCounter = new Regex( @"(\[[^\]]+\]|\w+)\s+AUTOINCREMENT\b", RegexOptions.IgnoreCase );
		private static readonly Regex s_rxPrimaryKey = new Regex( @"\bPRIMARY\s+KEY\s*\(", RegexOptions.IgnoreCase );
		private static readonly Regex s_rxMemo = new Regex( @"\bMEMO\b", RegexOptions.IgnoreCase );
		private static readonly Regex s_rxDdl = new Regex( @"^\s*(CREATE\s+TABLE|ALTER\s+TABLE)\b", RegexOptions.IgnoreCase );

		internal static string ToSqlite( string strSQL )
		{
			// SELECT @@IDENTITY: the counter value of the last insert on this connection
			strSQL = Regex.Replace( strSQL, @"@@IDENTITY\b", "last_insert_rowid()", RegexOptions.IgnoreCase );

			if ( !s_rxDdl.IsMatch( strSQL ) )
				return strSQL;

			// A Jet counter column becomes SQLite's rowid alias, the only column SQLite counts up;
			// the table's PRIMARY KEY ( ... ) clause, which names that column, stays as UNIQUE ( ... ).
			if ( s_rxCounter.IsMatch( strSQL ) )
			{
				strSQL = s_rxCounter.Replace( strSQL, "$1 INTEGER PRIMARY KEY AUTOINCREMENT" );
				strSQL = s_rxPrimaryKey.Replace( strSQL, "UNIQUE (" );
			}

			// MEMO is a text column; SQLite would give it numeric affinity
			return s_rxMemo.Replace( strSQL, "TEXT" );
		}
	}
}

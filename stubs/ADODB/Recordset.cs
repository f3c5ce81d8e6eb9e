// Stand-in for the COM library ADODB: Recordset, Fields and Field (see Connection.cs).
// Open runs the statement on the connection; a statement that returns rows leaves the
// recordset open on its first row, any other leaves it closed, as ADO does.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace ADODB
{
	public class Recordset
	{
		private Fields m_cFields;

		public int State
		{
			get { return m_cFields != null ? (int)ObjectStateEnum.adStateOpen : (int)ObjectStateEnum.adStateClosed; }
		}

		/// <summary>True when the statement returned no row.</summary>
		public bool EOF
		{
			get { return Fields.m_aValues == null; }
		}

		public Fields Fields
		{
			get
			{
				if ( m_cFields == null )
					throw new InvalidOperationException( "Operation is not allowed when the object is closed." );
				return m_cFields;
			}
		}

		public void Open( object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options )
		{
			Connection con = ActiveConnection as Connection;
			if ( con == null || con.m_cDb == null )
				throw new InvalidOperationException( "Operation is not allowed when the object is closed." );
			if ( m_cFields != null )
				throw new InvalidOperationException( "Operation is not allowed when the object is open." );

			using ( DbCommand cmd = con.m_cDb.CreateCommand() )
			{
				string strSQL = Convert.ToString( Source );
				cmd.CommandText = con.m_cDb is SqliteConnection ? JetSql.ToSqlite( strSQL ) : strSQL;

				using ( DbDataReader rdr = cmd.ExecuteReader() )
				{
					if ( rdr.FieldCount == 0 )
						return;

					Fields cFields = new Fields();
					for ( int i = 0; i < rdr.FieldCount; i++ )
						cFields.m_aNames.Add( rdr.GetName( i ) );
					if ( rdr.Read() )
					{
						cFields.m_aValues = new object[rdr.FieldCount];
						rdr.GetValues( cFields.m_aValues );
					}
					m_cFields = cFields;
				}
			}
		}

		public void Close()
		{
			if ( m_cFields == null )
				throw new InvalidOperationException( "Operation is not allowed when the object is closed." );
			m_cFields = null;
		}
	}

	/// <summary>The columns of the recordset's current row, by name (case-insensitive).</summary>
	public class Fields
	{
		internal List<string> m_aNames = new List<string>();
		internal object[] m_aValues;

		public Field this[object Index]
		{
			get
			{
				int n = m_aNames.FindIndex( s => string.Equals( s, Convert.ToString( Index ), StringComparison.OrdinalIgnoreCase ) );
				if ( n < 0 )
					throw new IndexOutOfRangeException( "Item cannot be found in the collection corresponding to the requested name: " + Index );
				return new Field( this, n );
			}
		}
	}

	public class Field
	{
		private readonly Fields m_cFields;
		private readonly int m_nIndex;

		internal Field( Fields cFields, int nIndex )
		{
			m_cFields = cFields;
			m_nIndex = nIndex;
		}

		public object Value
		{
			get
			{
				if ( m_cFields.m_aValues == null )
					throw new InvalidOperationException( "Either BOF or EOF is True, or the current record has been deleted." );
				return m_cFields.m_aValues[m_nIndex];
			}
		}
	}
}

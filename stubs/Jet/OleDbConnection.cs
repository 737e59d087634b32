// Stand-in for the Jet OLE DB provider (System.Data.OleDb over Microsoft.Jet.OLEDB.4.0), which
// is missing here: under Mono there is no Jet engine and no OLE DB. It is compiled into pim only
// where Jet is missing (not on Windows). Declared in namespace Zalvifen, this OleDbConnection is
// found before the one "using System.Data.OleDb" brings in, so AccessDatabase stays as it is.
// The .mdb file named by "Data Source" is opened as an SQLite database through Mono.Data.Sqlite,
// and each statement is rewritten by JetSql only where SQLite lacks what Jet has.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace Zalvifen
{
	public class OleDbConnection : IDbConnection
	{
		public SqliteConnection Inner;
		public string JetConnectionString;

		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Keeps the Jet string as given. The SQLite string takes only the Data Source, with its
		/// backslashes as this machine's separator; Provider and other Jet keys mean nothing to
		/// SQLite. A missing file fails as it does for Jet, GUIDs are stored as text so that they
		/// meet the '{guid}' literals, and dates as ticks so that they compare as Jet's do.
		/// </summary>
		public string ConnectionString
		{
			get { return JetConnectionString; }
			set
			{
				DbConnectionStringBuilder jet = new DbConnectionStringBuilder();
				jet.ConnectionString = value;
				DbConnectionStringBuilder sqlite = new DbConnectionStringBuilder();
				sqlite["Data Source"] = Convert.ToString(jet["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
				sqlite["FailIfMissing"] = "True";
				sqlite["BinaryGUID"] = "False";
				sqlite["DateTimeFormat"] = "Ticks";
				JetConnectionString = value;
				if (Inner == null)
					Inner = new SqliteConnection(sqlite.ConnectionString);
				else
					Inner.ConnectionString = sqlite.ConnectionString;
			}
		}

		public int ConnectionTimeout { get { return Inner.ConnectionTimeout; } }
		public string Database { get { return Inner.Database; } }
		public ConnectionState State { get { return Inner.State; } }

		public IDbTransaction BeginTransaction() { return Inner.BeginTransaction(); }
		public IDbTransaction BeginTransaction(IsolationLevel il) { return Inner.BeginTransaction(il); }
		public void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
		public void Open() { Inner.Open(); }
		public void Close() { Inner.Close(); }
		public void Dispose() { Inner.Dispose(); }

		public IDbCommand CreateCommand()
		{
			return new OleDbCommand(this, Inner.CreateCommand());
		}

		/// <summary>
		/// Holds the statement as the program wrote it and hands SQLite its translation when it
		/// runs. Parameters go to SQLite unchanged: they are bound by name, and the program adds
		/// them in the order they first appear, which is the order Jet binds them in.
		/// </summary>
		public class OleDbCommand : IDbCommand
		{
			public OleDbConnection Owner;
			public SqliteCommand Inner;
			public string JetText;

			public OleDbCommand(OleDbConnection owner, SqliteCommand inner)
			{
				Owner = owner;
				Inner = inner;
			}

			public string CommandText { get { return JetText; } set { JetText = value; } }
			public int CommandTimeout { get { return Inner.CommandTimeout; } set { Inner.CommandTimeout = value; } }
			public CommandType CommandType { get { return Inner.CommandType; } set { Inner.CommandType = value; } }
			public UpdateRowSource UpdatedRowSource { get { return Inner.UpdatedRowSource; } set { Inner.UpdatedRowSource = value; } }
			public IDataParameterCollection Parameters { get { return Inner.Parameters; } }
			public IDbDataParameter CreateParameter() { return Inner.CreateParameter(); }

			public IDbConnection Connection
			{
				get { return Owner; }
				set
				{
					Owner = (OleDbConnection)value;
					Inner.Connection = Owner == null ? null : Owner.Inner;
				}
			}

			/// <summary>
			/// The transactions are SQLite's own, as BeginTransaction hands them out.
			/// </summary>
			public IDbTransaction Transaction
			{
				get { return Inner.Transaction; }
				set { Inner.Transaction = (SqliteTransaction)value; }
			}

			/// <summary>
			/// A statement that JetSql drops (a foreign key added by ALTER) runs as nothing and
			/// touches no row.
			/// </summary>
			public int ExecuteNonQuery()
			{
				string sql = JetSql.Translate(JetText);
				if (sql == null)
					return 0;
				Inner.CommandText = sql;
				return Inner.ExecuteNonQuery();
			}

			public object ExecuteScalar()
			{
				Inner.CommandText = JetSql.Translate(JetText);
				return Inner.ExecuteScalar();
			}

			public IDataReader ExecuteReader()
			{
				return ExecuteReader(CommandBehavior.Default);
			}

			public IDataReader ExecuteReader(CommandBehavior behavior)
			{
				Inner.CommandText = JetSql.Translate(JetText);
				return Inner.ExecuteReader(behavior);
			}

			public void Prepare()
			{
				Inner.CommandText = JetSql.Translate(JetText);
				Inner.Prepare();
			}

			public void Cancel() { Inner.Cancel(); }
			public void Dispose() { Inner.Dispose(); }
		}
	}
}

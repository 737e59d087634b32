/*
 * Wraps one database connection with a counted transaction scope. BeginScope starts a real
 * transaction only at depth zero, and CommitScope commits only when the depth drops back to zero,
 * so nested scopes share one transaction. Rollback abandons that transaction at any depth.
 * Commands from CreateCommand join whatever transaction is current, and Dispose rolls back an open
 * transaction before disposing the connection.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Text;

namespace Zalvifen
{
	public class DatabaseConnection : IDisposable
	{
		public string DatabaseName;

		public IDbConnection Connection;

		public IDbTransaction Transaction = null;

		/// <summary>
		/// Counts open scopes. For example, Begin, Begin, Commit leaves depth 1 with nothing
		/// committed, and the next Commit commits.
		/// </summary>
		public int TransactionDepth = 0;

		public bool IsDisposed = false;

		public DatabaseConnection(string dbName)
		{
			DatabaseName = dbName;
			Connection = DatabaseProvider.Provider.OpenConnection(dbName);

		}

		~DatabaseConnection()
		{
			Release(disposing: false);
		}

		public void Dispose()
		{
			Release(disposing: true);
			System.GC.SuppressFinalize(this);
		}

		public void Release(bool disposing)
		{
			if (!IsDisposed)
			{
				// Only explicit disposal touches the transaction and connection; the finalizer
				// path just marks the object disposed.
				if (disposing)
				{
					Rollback();
					Connection.Dispose();
					Connection = null;
				}
				IsDisposed = true;
			}
		}

		public void EnsureOpen()
		{
			// Any state other than Open, such as Broken, is reset by closing and then reopening.
			if (Connection.State != ConnectionState.Open)
			{
				Connection.Close();
				Connection.Open();
			}
		}

		public void BeginScope()
		{
			EnsureOpen();
			if (TransactionDepth == 0)
			{
				Transaction = Connection.BeginTransaction();
			}
			TransactionDepth++;
		}

		public void CommitScope()
		{
			TransactionDepth--;
			if (TransactionDepth == 0)
			{
				Transaction.Commit();
				Transaction.Dispose();
				Transaction = null;
			}
		}

		public void Rollback()
		{
			if (TransactionDepth > 0)
			{
				Transaction.Rollback();
				// Depth goes to zero whatever its value, so every enclosing scope is abandoned
				// along with the transaction.
				TransactionDepth = 0;
				Transaction.Dispose();
				Transaction = null;
			}
		}

		public IDbCommand CreateCommand()
		{
			IDbCommand dbCommand = Connection.CreateCommand();
			dbCommand.Transaction = Transaction;
			dbCommand.CommandType = CommandType.Text;
			return dbCommand;
		}

		/// <summary>
		/// Calls to this method are dropped from builds that do not define the DEBUG symbol.
		/// </summary>
		[Conditional("DEBUG")]
		public void LogCommand(IDbCommand command)
		{
			StringBuilder builder = new StringBuilder(2048);
			builder.Append(command.CommandText);
			foreach (IDataParameter parameter in command.Parameters)
			{
				builder.AppendFormat(",{0}={1}", parameter.ParameterName, parameter.Value);
			}
			Log.Info(builder.ToString(), new object[0]);
		}

		public int ExecuteUpdate(string sql)
		{
			IDbCommand dbCommand = CreateCommand();
			dbCommand.CommandText = sql;
			return ExecuteCommand(dbCommand);
		}

		public int ExecuteCommand(IDbCommand command)
		{
			EnsureOpen();
			return command.ExecuteNonQuery();
		}

		/// <summary>
		/// This command joins the current transaction, if one is open.
		/// </summary>
		public IReaderWrapper ExecuteQuery(string sql)
		{
			IDbCommand dbCommand = CreateCommand();
			dbCommand.CommandText = sql;
			return ReadCommand(dbCommand);
		}

		public IReaderWrapper ReadCommand(IDbCommand command)
		{
			EnsureOpen();
			IDataReader reader = command.ExecuteReader();
			return new DataReaderWrapper(reader);
		}
	}
}

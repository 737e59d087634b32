/*
 * Implements the SQL Server dialect: it maps data kinds to DbType values and column type text,
 * issues unique parameter names, and creates, checks and drops whole databases. Every database
 * name is prefixed through QualifyDatabaseName and put into the {0} slot of the connection string
 * template. Create takes that template from DatabaseProvider or falls back to a built-in default.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace Zalvifen {
	[Serializable]
	public class SqlServerDatabase : IDatabaseDialect {

		public const string ProviderName = "mssql";
		public string ConnectionStringTemplate = null;
		public string databasePrefix = "zalvifen";
		public SqlServerDatabase(string connectionStringTemplate) {
			this.ConnectionStringTemplate = connectionStringTemplate;
		}

		// numbers queries to ensure unique param names
		public static int ParameterCounter = 0;
		public static SqlServerDatabase Create() {
			string template = DatabaseProvider.ConnectionTemplate;
			if(string.IsNullOrEmpty(template)) template = "Data Source=localhost;Initial Catalog={0};Integrated Security=SSPI;pooling='false'";
			return new SqlServerDatabase(template);
		}

		#region IDatabaseDialect Members


		string IDatabaseDialect.ParameterPrefix {
			get { return ProviderName; }
		}

		string IDatabaseDialect.QuoteName(string name) {
			return string.Format("[{0}]", name);
		}

		public string NextParameterName {
			get { return "@p" + Interlocked.Increment(ref ParameterCounter).ToString("x"); } 
		}


		bool IDatabaseDialect.IsOpen {
			get { return true;}
		}

		IBinaryStore IDatabaseDialect.Schema {
			get { return null; }
		}
		/// <summary>
		/// Enum and memo share String with string, lookup shares Guid with guid, and any unlisted
		/// kind throws.
		/// </summary>
		DbType IDatabaseDialect.MapDbType(string dataType) {
			switch(dataType) {
				case "string":						return DbType.String;
				case "enum":						return DbType.String;
				case "integer":						return DbType.Int32;
				case "decimal":						return DbType.Decimal;
				case "boolean":						return DbType.Boolean;
				case "memo":						return DbType.String;
				case "image":						return DbType.Binary;
				case "datetime":					return DbType.DateTime;
				case "lookup":
				case "guid":						return DbType.Guid;
			default:
				throw new Exception(string.Format("unknown data type {0}", dataType));
			}
		}
		/// <summary>
		/// A string with a positive length gets nvarchar of that length, so 40 gives
		/// "nvarchar(40)"; a zero or negative length breaks out to the final "ntext". Other kinds
		/// ignore the length.
		/// </summary>
		string IDatabaseDialect.FormatLength(string dataType, int length) {
			switch(dataType) {
				case "string":	if(length > 0) return string.Format("nvarchar({0})", length); break;
				case "enum":	return "nvarchar(32)";
				case "integer":	return "integer";
				case "decimal":	return "decimal";
				case "boolean": return "bit";
				case "memo":	return "ntext";
				case "image":	return "image";
				case "datetime":return "datetime";
				case "lookup":
				case "guid":	return "uniqueidentifier";
			default:
				throw new Exception(string.Format("unknown data type {0}", dataType));
			}
			return "ntext";
		}

		public string DatabasePrefix {
			get { return databasePrefix; }
		}

		/// <summary>
		/// Every physical database name gets the prefix; "demo" becomes "zalvifendemo".
		/// </summary>
		public string QualifyDatabaseName(string name) {
			return DatabasePrefix + name;
		}

		/// <summary>
		/// Doubling each closing bracket keeps the name inside the brackets: "a]b" becomes
		/// "[a]]b]".
		/// </summary>
		private static string EscapeDatabaseName(string name) {
			return "[" + name.Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Returns a new, unopened connection to the prefixed database; the caller opens and
		/// disposes it.
		/// </summary>
		IDbConnection IDatabaseDialect.OpenConnection(string name) {
			string cname = QualifyDatabaseName(name);
			string cstr = string.Format(ConnectionStringTemplate, cname);
			return new SqlConnection(cstr);
		}

		/// <summary>
		/// Asks master whether DB_ID finds the prefixed name. The query yields a row only when the
		/// database exists, so a null scalar means it is absent.
		/// </summary>
		public bool TableExists(string name) {
			string cstr = string.Format(ConnectionStringTemplate, "master");

			using (IDbConnection connection = new SqlConnection(cstr)) {
				connection.Open();
				string cname = QualifyDatabaseName(name);
				IDbCommand command = connection.CreateCommand();
				command.CommandType = CommandType.Text;
				command.CommandText = "select 1 where DB_ID( @name ) is not NULL";
				IDbDataParameter nameParameter = command.CreateParameter();
				nameParameter.ParameterName = "@name";
				nameParameter.Value = cname;
				command.Parameters.Add(nameParameter);
				return command.ExecuteScalar() != null;
			}	
		}

		/// <summary>
		/// Returns early when the database exists, so repeated calls do nothing. The name is
		/// bracket-escaped because create database takes no parameter.
		/// </summary>
		void IDatabaseDialect.CreateTable(string name) {
			if(TableExists(name)) return;
			
			string cstr = string.Format(ConnectionStringTemplate, string.Empty, "master");
			using(IDbConnection connection = new SqlConnection(cstr)) {
				connection.Open();
				string cname = QualifyDatabaseName(name);

				IDbCommand command = connection.CreateCommand();
				command.CommandType = CommandType.Text;
				command.CommandText = string.Format("create database {0}", EscapeDatabaseName(cname));
				command.ExecuteNonQuery();
			}	
		}

		/// <summary>
		/// Does nothing when the database is absent.
		/// </summary>
		void IDatabaseDialect.DropTable(string name) {
			if(!TableExists(name)) return;

			string cstr = string.Format(ConnectionStringTemplate, string.Empty, "master");
			using(IDbConnection connection = new SqlConnection(cstr)) {
				connection.Open();
				string cname = QualifyDatabaseName(name);

				IDbCommand command = connection.CreateCommand();
				command.CommandType = CommandType.Text;
				command.CommandText = string.Format("drop database {0}", EscapeDatabaseName(cname));
				command.ExecuteNonQuery();
			}	
		}
		#endregion
	}
}

/*
 * Shared base for database commands: it builds an IDbCommand from a DatabaseConnection, quotes
 * names through the current DatabaseProvider and adds typed parameters. CreateCommand must run
 * before any parameter method, because they all use Command.
 */
namespace Zalvifen {
	using System;
	using System.Data;

	public abstract class DbCommandBase {
		public DatabaseConnection Connection;
		public	IDbCommand  Command;
	
		protected DbCommandBase( DatabaseConnection da ) {
			Connection = da;
		}
		public virtual void CreateCommand() {
			Command =Connection.CreateCommand();
		}
		public string Format( string name ) {
			return DatabaseProvider.Provider.QuoteName( name );
		}
		public string FormatWith   ( string alias, AttributeDef attribute ) {
			// A null or empty alias gives no prefix; any other alias gets a trailing dot.
			alias = (alias == null || alias.Length ==0) ? string.Empty: alias+".";
			// Relation attributes use a key column, so alias "t" with column "owner" gives "t."
			// followed by the quoted "ownerid".
			string fieldName = attribute is EntityRelation
				? attribute.ColumnName + "id" 
				: attribute.ColumnName;
			return alias+DatabaseProvider.Provider.QuoteName( fieldName );
		}

		public IDataParameter CreateParameter() {
			IDataParameter   param = Command.CreateParameter();
			param.ParameterName    = DatabaseProvider.Provider.NextParameterName;
			return param;
		}

		public IDataParameter AddParameter( string dataType, object value ) {
            IDataParameter param = CreateParameter();
			// The DbType comes from the declared type, even when a "lookup" value is converted as
			// "guid" below.
			param.DbType = DatabaseProvider.Provider.MapDbType(dataType);


			if (value==null) {
				param.Value = System.DBNull.Value;
			} else if (dataType == "lookup") {
				param.Value = DataTypeUtil.ConvertValue("guid", value);
			} else {
				param.Value = DataTypeUtil.ConvertValue(dataType, value);
			}

			Command.Parameters.Add( param );
			return param;
		}
		public IDataParameter AddValueParameter( AttributeDef attribute, object value ) {
			// System blobs are serialized, compressed and sent as "image"; an attribute of neither
			// kind gets no parameter and null is returned.
			if (attribute is AggregatingRecord) {
				return AddParameter(attribute.DataKind, value);
			} else if (attribute is ClassifiedAttribute) {
				ClassifiedAttribute blob = (ClassifiedAttribute)attribute;
				if (blob.IsSystem) {
					byte[] bs = ValueCodec.ToBytes(attribute.DataKind,value);
					byte[] compressedBytes = ValueCodec.Compress(bs);
					return AddParameter("image",compressedBytes);
				} else {
					return AddParameter(attribute.DataKind,value);
				}
			} else return null;
		}
	}
}

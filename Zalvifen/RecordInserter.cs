/*
 * Builds and runs one parameterized insert for an entity record. The id column comes first, then
 * each non-null cell. A relation adds two columns, its target entity id and key id. A file-typed
 * image attribute is saved as a blob through the schema instead of as a column. Any other
 * attribute adds one value parameter. Names go through Format, and values are always bound as
 * parameters.
 */
namespace Zalvifen
{
    using System;
    using System.Text;
    using System.Data;



    public class RecordInserter : DbCommandBase
    {
		public RecordInserter(DatabaseConnection da)
			: base(da)
		{}
		public void InsertRecord(EntityRecord record)
		{
			// A fresh command is created first so the parameters added below attach to it.
			CreateCommand();
			System.Data.IDataParameter idParameter = AddParameter("guid", record.Id);
			StringBuilder columns = new StringBuilder(4096);
			StringBuilder values = new StringBuilder(4096);
			columns.Append(Format(record.Entity.IdAttributeName));
			values.Append(idParameter.ParameterName);

            foreach (AttributeValue cell in record.CellValues)
            {
                // Null cells are left out of both the column and value lists.
                if (cell.Value == null)
                    continue;
				AttributeDef attribute = cell.Attribute;
				if(attribute is EntityRelation)
				{
					EntityRelation relation = (EntityRelation)attribute;
                    EntityKey key = cell.Value as EntityKey;
					// The relation value is read as an EntityKey. Its entity id and its key id
					// each get their own column and parameter, in that order.
					System.Data.IDataParameter entityParameter = AddParameter("guid", key.Entity.Id);
					columns.AppendFormat(",{0}", Format(relation.EntityAttributeName));
					values.AppendFormat(",{0}", entityParameter.ParameterName);
					System.Data.IDataParameter keyParameter = AddParameter("guid", key.Id);
					columns.AppendFormat(",{0}", Format(relation.IdAttributeName));
					values.AppendFormat(",{0}", keyParameter.ParameterName);
				}
				else if (attribute is ClassifiedAttribute && DatabaseProvider.Provider.Schema != null && attribute.SubTypeName == "file" && attribute.DataKind == "image")
                {
					ClassifiedAttribute fileAttribute = attribute as ClassifiedAttribute;
                    // The blob is written separately from the insert, keyed by the record id, and
                    // adds no column.
                    DatabaseProvider.Provider.Schema.SaveBlob(record.Id, fileAttribute, cell.Value as byte[]);

                }
                else
                {
					System.Data.IDataParameter valueParameter = AddValueParameter(attribute, cell.Value);
					columns.AppendFormat(",{0}", Format(attribute.ColumnName));
					values.AppendFormat(",{0}", valueParameter.ParameterName);
				}
			}
			//-----------------------------------------------------------
			StringBuilder statement = new StringBuilder(4096);
			// For example, an id plus one plain attribute gives "insert into T (id,col) values
			// (p1,p2)", with all names formatted.
			statement.AppendFormat("insert into {0} ({1}) values ({2})", Format(record.Entity.DbQualifiedName), columns.ToString(), values.ToString());
			Command.CommandText = statement.ToString();
			Connection.ExecuteCommand(Command);
		}
	}
}

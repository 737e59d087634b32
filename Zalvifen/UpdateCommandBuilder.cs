using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;
using System.Runtime.InteropServices;

namespace Zalvifen
{
    /// <summary>
    /// Builds and runs one UPDATE statement from a tracker's changed values, filtered by its
    /// conditions and item id.
    /// </summary>
    public class UpdateCommandBuilder : WhereBuilder
    {
        public UpdateCommandBuilder(DatabaseConnection da)
            : base(da)
        {
        }

        public void BuildUpdateCommand(EntityTracker tracker)
        {
            // The command is created before the empty check, so callers always get a fresh command
            // even when nothing runs.
            CreateCommand();

            //if nothing to update
            if (tracker.Values.Count == 0)
                return;

            //update table set attribute1=@value1, attribute2=@value2...
            //where id=@id

            StringBuilder cmd = new StringBuilder(4096);

            cmd.AppendFormat("update {0} set ", Format(tracker.Entity.DbQualifiedName));

            AlternatingValue comma = new AlternatingValue(string.Empty, ",");

            foreach (AttributeValue3 ex in tracker.Values)
            {
                AttributeDef attr = ex.Attribute2;

                // A relation writes two columns, the target's entity id and its item id. Both are
                // null when the key is null.
                if (attr is EntityRelation)
                {
                    EntityRelation mid = (EntityRelation)attr;
                    EntityKey m = ex.Value2 as EntityKey;

                    cmd.Append(comma.Next);

                    //note:
                    //1, cannot simply use the id property here
                    //this will break the code when the classid is null
                    //to make the api self-contained, use the upper layer code to make the row new
                    //the api can reused at any where.
                    //2, if all things properly, it's equal to use the id property
                    //this only a request property, not a domain/business property
                    //because every item always referred by outside
                    //if the id property changed, then the reference will broken.
                    //here just use the method id as fall out, for easier implement
                    //3, cannot pass an empty string as a guid paramemter
                    //otherwisethe npgsql will thrown an exception
                    //according to my guess, they use a regex to test the guid
                    //and if all success, then call the new Guid(string) method
                    IDataParameter p1 = AddParameter("guid", EntityKey.AreNotEqual(m, null) ? (object)m.Entity.Id : null);
                    // The embedded comma joins the two column pairs of this relation.
                    cmd.AppendFormat("{0}={1},", Format(mid.EntityAttributeName), p1.ParameterName);

                    IDataParameter p2 = AddParameter("guid", EntityKey.AreNotEqual(m, null) ? (object)m.Id : null);
                    cmd.AppendFormat("{0}={1}", Format(mid.IdAttributeName), p2.ParameterName);

                    continue;
                }

                // File-backed images bypass SQL and are written to the blob store, which needs a
                // single item id.
                if (attr is ClassifiedAttribute && DatabaseProvider.Provider.Schema != null && attr.SubTypeName == "file" && attr.DataKind == "image")
                {
                    if (tracker.QueryInfo.ItemId == Guid.Empty)
                        throw new FormattedException3("cannot batch update an image attribute.");

                    //use the image as a file
                    ClassifiedAttribute mo = attr as ClassifiedAttribute;

                    DatabaseProvider.Provider.Schema.SaveBlob(tracker.QueryInfo.ItemId, mo, ex.Value2 as byte[]);
                    continue;
                }

                // A plain attribute becomes one column=parameter pair.
                IDataParameter p = AddValueParameter(attr, ex.Value2);

                cmd.Append(comma.Next);
                cmd.AppendFormat("{0}={1}", Format(attr.ColumnName), p.ParameterName);
            }

            //if no actual attributes updated, then dont update the date, return at once
            if (comma.Index == 0)
                return;

            // Only ready conditions contribute to the where clause, through Bind.
            foreach (IFolderController mi in tracker.QueryInfo.Conditions)
            {
                if (mi.IsReady)
                {
                    mi.Bind(this, tracker.QueryInfo);
                }
            }

            // A set item id restricts the update to that row.
            if (tracker.QueryInfo.ItemId != Guid.Empty)
            {
                IDataParameter p = AddParameter("guid", tracker.QueryInfo.ItemId);
                FormatAll("({0}={1})", Format(tracker.Entity.IdAttributeName), p.ParameterName);
            }

            // With no conditions and no id, the update touches every row of the table.
            if (Builder.Length > 0)
                cmd.AppendFormat(" where {0}", Builder);

            Command.CommandText = cmd.ToString();

            int n = Connection.ExecuteCommand(Command);

            // A targeted update that changes no row means the item is gone.
            if (tracker.QueryInfo.ItemId != Guid.Empty && n == 0)
                throw new EntityNotFoundException2(tracker.Entity, tracker.QueryInfo.ItemId);
        }
    }
}

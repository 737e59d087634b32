using System;
using System.Data;
using System.Text;

namespace Zalvifen
{
	/// <summary>
	/// Builds and runs one DELETE statement for a deleted object, filtered by its conditions and
	/// item id, and drops the blobs kept for that id.
	/// </summary>
	public class DeleteCommandBuilder : WhereBuilder
	{
		public DeleteCommandBuilder(DatabaseConnection da)
			: base(da)
		{
		}

		public void Delete(EntityBuilder entity)
		{
			CreateCommand();

			QueryPlan plan = entity.Query;

			// Only ready conditions contribute to the where clause, through Bind.
			foreach (IFolderController condition in plan.Conditions)
			{
				if (condition.IsReady)
					condition.Bind(this, plan);
			}

			// A set item id restricts the delete to that row.
			if (plan.Id != Guid.Empty)
			{
				IDataParameter p = AddParameter("guid", plan.Id);
				FormatAll("({0}={1})", Format(entity.Entity.IdAttributeName), p.ParameterName);
			}

			StringBuilder cmd = new StringBuilder(4096);
			cmd.AppendFormat("delete from {0}", Format(entity.Entity.DbQualifiedName));
			if (Builder.Length > 0)
				cmd.AppendFormat(" where {0}", Builder);

			Command.CommandText = cmd.ToString();
			Connection.ExecuteCommand(Command);

			// File-backed images of the row live in the blob store, outside the table.
			if (plan.Id != Guid.Empty && DatabaseProvider.Provider.Schema != null)
				DatabaseProvider.Provider.Schema.DeleteBlob(plan.Id);
		}
	}
}

/*
 * Writes a DataTreeBuilder's four lists to the database connection in a fixed order: entity
 * updates, record inserts, deletions, then leaf updates. A new command builder is created for
 * every item, all sharing the same connection.
 */
namespace Zalvifen
{
	public class ModelTraverser
	{
		public DatabaseConnection Context;

		public ModelTraverser(DatabaseConnection da)
		{
			Context = da;
		}

		public void Traverse(DataTreeBuilder ws)
		{
			foreach (EntityTracker et in ws.EntityList)
			{
				UpdateCommandBuilder ge = new UpdateCommandBuilder(Context);
				ge.BuildUpdateCommand(et);
			}

			foreach (EntityRecord fa in ws.LinkList)
			{
				RecordInserter fae = new RecordInserter(Context);
				fae.InsertRecord(fa);
			}


			foreach (EntityBuilder rt in ws.GroupList)
			{
				DeleteCommandBuilder gr = new DeleteCommandBuilder(Context);
				gr.Delete(rt);
			}

			foreach (EntityTracker tt in ws.LeafList)
			{
				UpdateCommandBuilder gt = new UpdateCommandBuilder(Context);
				gt.BuildUpdateCommand(tt);
			}
		}

	}
}

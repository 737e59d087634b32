/*
 * A working collection over an entity collection that reports the workspace given at construction
 * as its WorkingSet.
 */
namespace Zalvifen
{
	public class WorkspaceNode : WorkingCollectionBase
	{
        public ModelWorkspace WorkspaceStore;
		internal WorkspaceNode(EntityCollection2 collection, ModelWorkspace ws): base(collection)
		{
            WorkspaceStore = ws;

		}
		public override ModelWorkspace WorkingSet
		{
			get{return WorkspaceStore;}
		}
	}

}

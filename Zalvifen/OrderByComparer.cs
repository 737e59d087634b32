/*
 * Orders entity keys by the value at one attribute path, looking each key up in the workspace.
 * CompareItems is static so MultiKeyComparer can apply it once per criterion.
 */
using System.Web;
using System.Collections;

namespace Zalvifen
{
	public class OrderByComparer : IComparer
	{
		public ModelWorkspace Workspace;
		public IRowCollection OrderBy;


		public OrderByComparer(ModelWorkspace ws, IRowCollection orderBy)
		{
			Workspace = ws;
			OrderBy = orderBy;
		}

		public static int CompareItems( ModelWorkspace workspace, object x, object y, IRowCollection orderBy )
		{
			bool xKey = x is EntityKey, yKey = y is EntityKey;
			// Non-keys sort after keys and compare equal to each other, so a key against a non-key
			// gives -1.
			if ( ! xKey || ! yKey ) return xKey == yKey ? 0 : ( xKey ? -1 : 1 );
			
			DomainObject first = workspace[ x as EntityKey ];
			DomainObject second = workspace[ y as EntityKey ];
			
			IRecordBinding firstEntry = first.GetEntryAtPath( orderBy );
			IRecordBinding secondEntry = second.GetEntryAtPath( orderBy );
			
			bool firstLinked = firstEntry != null && firstEntry.IsLinked;
			bool secondLinked = secondEntry != null && secondEntry.IsLinked;
			// Objects with no entry or an unlinked one sort after linked ones in the same way,
			// before any values are compared.
			if ( ! firstLinked || ! secondLinked ) return firstLinked == secondLinked ? 0 : ( firstLinked ? -1 : 1 );
			
			object firstValue = firstEntry.Payload;
			object secondValue = secondEntry.Payload;
			return DataTypeUtil.CompareValues( orderBy.Key, firstValue, secondValue );
		}
		
		int IComparer.Compare(object x, object y)
		{
			return OrderByComparer.CompareItems( Workspace, x, y, OrderBy );
		}
	}
}

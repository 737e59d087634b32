/*
 * Compares two items by a list of sort criteria in order. The first criterion whose
 * OrderByComparer result is non-zero decides, negated when descending, and items equal on every
 * criterion compare as 0.
 */
using System;
using System.Collections;

namespace Zalvifen
{
	public class MultiKeyComparer : IComparer
	{
		public ModelWorkspace Workspace;
		public IEnumerable OrderBys;

		public MultiKeyComparer(ModelWorkspace ws, IEnumerable orderBys)
		{
			Workspace = ws;
			OrderBys = orderBys;
		}
		
		int IComparer.Compare(object x, object y)
		{
			foreach ( SortCriterion criterion in OrderBys )
			{
				int result =  OrderByComparer.CompareItems(Workspace, x, y, criterion.Attribute);
				if ( result != 0 ) return ( criterion.IsAscending ) ? result : -result;
			}
			return 0;
		}
	}
}

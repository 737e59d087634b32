/*
 * Filter source for OR constraints. It matches an OrConstraint when every child is matched by some
 * entry of Conditions. It then builds an OrCondition control whose content holds, for each child,
 * the control made by the first matching condition.
 */
using System;
using System.Collections.Generic;




namespace Zalvifen
{	
	public class OrCondition2 : IFilterSource
	{	
		public List<IFilterSource> Conditions;
		public string groupTitle = "Or Conditions";
		public int nameCounter = 0;

		#region Construction

		public OrCondition2(List<IFilterSource> references) : base()
		{
			this.Conditions = references;
		}
		#endregion

		#region Public Members
		public String name
		{
				get { return groupTitle; }
				set { groupTitle = value; }
			}
		string IFilterSource.FilterText { get { return name; } }

		public SelectableControlBase CreateFilter()
		{
			OrCondition bc = new OrCondition();
			// Names run "ac0", "ac1" and so on, with the counter kept for each instance.
			bc.Name = "ac" + nameCounter++;
			return bc;
		}

		public Boolean Matches(IFolderController wff)
		{
			OrConstraint wBinaryWffOp = wff as OrConstraint;
			if(wBinaryWffOp == null) return false;

			// An OrConstraint with no children matches, because the loop never returns false.
			foreach(IFolderController child in wBinaryWffOp.Constraints)
			{
					bool found = false;
					foreach(IFilterSource reference in Conditions)
					{
						if(reference.Matches(child))
						{
							found = true;
							break;
						}
					}
					if(!found) return false;
			}
			return true;
		}

		public SelectableControlBase ApplyFilter(IFolderController wff)
		{
			OrCondition bc = CreateFilter() as OrCondition;
			// Assumes wff is an OrConstraint, as Matches checks; children that no condition
			// matches add nothing.
			OrConstraint wBinaryWffOp = wff as OrConstraint; 

			foreach(IFolderController child in wBinaryWffOp.Constraints)
			{
				foreach(IFilterSource reference in Conditions)
				{
					if(reference.Matches(child))
					{
						SelectableControlBase chain2 = reference.ApplyFilter(child);
						bc.Content.AddItem(chain2);
						break;
					}
				}
			}
			return bc;

		}
		
		#endregion
	}
}

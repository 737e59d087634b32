/*
 * Binder shown as "Not equal" that turns a constraint control's attribute and edited value into a
 * NotEqualExpression.
 */
using System;

namespace Zalvifen
{
	public class NotEqualOperatorDefinition : AttributeBinder
	{
		public NotEqualOperatorDefinition()
		{
		}

		/// <summary>
		/// Only attributes whose data kind is "set" return false here; every other kind returns
		/// true.
		/// </summary>
		public override bool CanDelete(IRowCollection attribute) 
		{
			switch ( attribute.Last.DataKind )
			{
			case "set":
				return false;
			}
			return true;
		}

		public override string AttributeName 
		{
			get 
			{
				return "3e18fd15-554f-4d50-9cc0-58eecc638b95";
			}
		}
		
		public override IFolderController ResolveTarget( BinaryConstraintControl control )
		{
			return new NotEqualExpression( ( IRowCollection ) control.Attribute, control.ValueEditor.Value );
		}
		
		public override string ToString()
		{
			return "Not equal";
		}
	}
}

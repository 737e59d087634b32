/*
 * A date filter rule that turns the attribute held by a binary constraint control into a
 * less-or-equal condition against a RelativeDate, listed under the label ToString returns.
 */
using System;

namespace Zalvifen
{

	public class OlderThanLastMonthRule : DateTimeFilterBase
	{
		public OlderThanLastMonthRule()
		{
		}

		public override string AttributeName 
		{
			get 
			{
				return "0fb17e28-c3fa-48ec-b9d1-d9cd5b77a0fa";
			}
		}

		public override IFolderController ResolveTarget( BinaryConstraintControl control)
		{
			IRowCollection attribute = control.Attribute;
			return new LessOrEqualCondition( attribute.Key, new EntityAttributeField( attribute ), new RelativeDate( -1, 0 ) );
		}

		public override string ToString()
		{
			return " Older than Last Month";
		}
	}//cls OlderThanLastMonthRule
}//nmsp Zalvifen

/*
 * A binary "ne" rule. CanOpen is true when the two operands' values differ under the rule's data
 * type, and Bind emits both formatted operands as (left<>right).
 */
using System.Xml;

namespace Zalvifen
{
	public class NotEqualExpression : BinaryTerm
	{
		public NotEqualExpression( string dataType, ITerm arg1, ITerm arg2) : base( dataType, arg1, arg2 )
		{ 
		}

		/// <summary>
		/// Compares the attribute path's field with a literal, using the data kind of the last
		/// attribute in the path.
		/// </summary>
		public NotEqualExpression(IRowCollection compositeAttribute, object value) : this(compositeAttribute.Last.DataKind, (ITerm)new EntityAttributeField(compositeAttribute), (ITerm)new AttributeValue2(compositeAttribute.Last, value))
		{
		}

		internal NotEqualExpression(XmlReader xmlreader, MetadataStore cache) : base( xmlreader, cache ) 
		{
		}

		public override string OperatorName 
		{
			get 
			{
				return "ne";
			}
		}

		public override bool CanOpen( DomainObject businessObject )
		{
			object left = LeftOperand.GetValue( businessObject );
			object right = RightOperand.GetValue( businessObject );
			return !DataTypeUtil.AreValuesEqual( DataTypeName, left, right );
		}

		public override void Bind( IStringFormatter formatter, QueryPlan plan )
		{
			string left = LeftOperand.Format( formatter, plan );
			string right = RightOperand.Format( formatter, plan );
			formatter.FormatAll( "({0}<>{1})", new object[] { left, right } );
		}
	}
}

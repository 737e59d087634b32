/*
 * Greater-or-equal comparison between two terms, used both in memory and as query text. CanOpen
 * evaluates both operands against an object and compares them as integer, decimal or datetime,
 * according to DataTypeName. Bind writes "(left>=right)" through the formatter.
 */
using System.Xml;
using System.Data;

namespace Zalvifen {
	/// <summary>
	/// Represent a comparation expr of "greatequal" type.
	/// </summary>
    public class GreaterOrEqualCondition : BinaryTerm {
		
		public GreaterOrEqualCondition(string dataType, ITerm arg1,  ITerm arg2) : base(dataType, arg1, arg2){
		}
		
		/// <summary>
		/// Builds the comparison from an attribute path. The data type comes from the path's Key,
		/// the left side reads the path's field, and the right side wraps the constant for the
		/// path's last attribute.
		/// </summary>
		public GreaterOrEqualCondition(IRowCollection compositeAttribute, object value) 
			: this(compositeAttribute.Key, new EntityAttributeField(compositeAttribute), new AttributeValue2(compositeAttribute.Last, value)){
		}

        internal GreaterOrEqualCondition(System.Xml.XmlReader xmlreader, MetadataStore cache) : base(xmlreader, cache){
        }				

		public override string OperatorName{
			get{ return "ge";}
		}
		
		
		public override bool CanOpen(DomainObject target) {
			object left =  LeftOperand.GetValue(target);
			// A null on either side yields false, not an exception.
			if(left == null)
				return false;
			
			object right=RightOperand.GetValue(target);
			if(right == null)
				return false;
			
			switch(DataTypeName){
				case "integer":
					return DataTypeUtil.ToInt32(left) >= DataTypeUtil.ToInt32(right);
				
				case "decimal":
					return DataTypeUtil.ToDecimal(left) >= DataTypeUtil.ToDecimal(right);
				
				case "datetime":
					return DataTypeUtil.ToDateTime(left) >= DataTypeUtil.ToDateTime(right);
				
				// Other data type names, "string" for example, also yield false.
				default: return false;
			}
		}
		
		public override void Bind(IStringFormatter formatter, QueryPlan plan) {
			string leftText = LeftOperand.Format(formatter, plan);
			string rightText = RightOperand.Format(formatter, plan);
			formatter.FormatAll("({0}>={1})", new object[] { leftText, rightText });
		}
    }
}

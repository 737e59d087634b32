/*
 * Equality term between two operands, used three ways: evaluated against an object, enforced by
 * writing a value into an object, and rendered as query text. The convenience constructors take
 * the data type from the last element of an attribute path. They wrap paths as attribute fields
 * and constants as attribute values.
 */
namespace Zalvifen
{
	using System;



	public class EqualityFilter : BinaryTerm
	{
		//fields --------------------------
        //constructor-------
		public EqualityFilter(string dataType, ITerm arg1, ITerm arg2)
			: base(dataType, arg1, arg2) {}
		public EqualityFilter(IRowCollection compositeAttr1, IRowCollection compositeAttr2)
			: this(compositeAttr1.Last.DataKind, new EntityAttributeField(compositeAttr1), new EntityAttributeField(compositeAttr2)) {}
		public EqualityFilter(IRowCollection compositeAttribute, ITerm arg2)
			: this(compositeAttribute.Last.DataKind, new EntityAttributeField(compositeAttribute), arg2) {}
		public EqualityFilter(IRowCollection compositeAttribute, object value)
			: this(compositeAttribute.Last.DataKind, new EntityAttributeField(compositeAttribute), new AttributeValue2(compositeAttribute.Last, value)) {}
		//------------------------------------------------
		public EqualityFilter(System.Xml.XmlReader xmlreader, MetadataStore cache)
			: base(xmlreader, cache) {}
		//------------------
		public override string OperatorName
		{
            get
            {
                return "eq";
            }
        }
        public override bool CanOpen(DomainObject target)
        {
            // Compares the two evaluated operands through the term's data type, not by reference.
            return DataTypeUtil.AreValuesEqual(DataType, LeftOperand.GetValue(target), RightOperand.GetValue(target));
        }
        /// <summary>
        /// Tries to make the target satisfy the condition. A field compared with a constant gets
        /// the constant written into it. Between two fields, the value of the cached one is copied
        /// into the other. Both cases return true without rechecking; any other shape falls back to
        /// evaluating the comparison.
        /// </summary>
        public override bool IsAllowed(DomainObject target)
        {
            if (LeftOperand is EntityAttributeField && RightOperand is AttributeValue2)
            {
                EntityAttributeField field = LeftOperand as EntityAttributeField;
                AttributeValue2 constant = RightOperand as AttributeValue2;
                target.WritePath(field.Attribute, constant.Value);
                return true;
            }
            if (LeftOperand is EntityAttributeField && RightOperand is EntityAttributeField)
            {
                EntityAttributeField leftField = LeftOperand as EntityAttributeField;
                EntityAttributeField rightField = RightOperand as EntityAttributeField;
                IRecordBinding leftEntry = target.GetEntryAtPath(leftField.Attribute); // value of LeftOperand
                IRecordBinding rightEntry = target.GetEntryAtPath(rightField.Attribute); // value of RightOperand
                // The left side is checked first, so when both entries are cached the right field
                // is overwritten with the left value.
                if (leftEntry != null && leftEntry.IsCached)
                {
                    target.WritePath(rightField.Attribute, leftEntry.Payload);
                    return true;
                }
                if (rightEntry != null && rightEntry.IsCached)
                {
                    target.WritePath(leftField.Attribute, rightEntry.Payload);
                    return true;
                }
            }
            // Reached for other operand shapes, and when neither field's entry is cached.
            return CanOpen(target);
        }
        public override void Bind(IStringFormatter formatter, QueryPlan query)
        {
            string left = LeftOperand.Format(formatter, query);
            string right = RightOperand.Format(formatter, query);
            // With formatted operands a and b this emits "(a=b)".
            formatter.FormatAll("({0}={1})", left, right);
        }
    }
}

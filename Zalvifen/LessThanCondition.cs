/*
 * Less-than condition between two terms, usable both in memory through CanOpen and in SQL through
 * Bind.
 */
namespace Zalvifen {
  using System.Xml;

  public class LessThanCondition : BinaryTerm {
    public LessThanCondition(string dataType, ITerm arg1, ITerm arg2):
      base(dataType, arg1, arg2) {
    }

    /// <summary>
    /// Compares an attribute path with a constant value; the data type is taken from the path's
    /// last attribute.
    /// </summary>
    public LessThanCondition(IRowCollection compositeAttribute, object value):
      this(compositeAttribute.Last.DataKind, new EntityAttributeField(compositeAttribute),
      new AttributeValue2(compositeAttribute.Last, value)) {
    }

    internal LessThanCondition(XmlReader xmlreader, MetadataStore cache):
      base(xmlreader, cache) {
    }

    public override string OperatorName {
      get {
        return "lt";
      }
    }

    /// <summary>
    /// A null on either side gives false, as does any data type other than integer, decimal or
    /// datetime; e.g. integer operands 3 and 5 give true.
    /// </summary>
    public override bool CanOpen(DomainObject record) {
      object left = LeftOperand.GetValue(record);
      if(left == null) return false;
      object right = RightOperand.GetValue(record);
      if(right == null) return false;

      switch(DataTypeName) {
        case "integer":
          return DataTypeUtil.ToInt32(left) < DataTypeUtil.ToInt32(right);
        case "decimal":
          return DataTypeUtil.ToDecimal(left) < DataTypeUtil.ToDecimal(right);
        case "datetime":
          return DataTypeUtil.ToDateTime(left) < DataTypeUtil.ToDateTime(right);
      }
      return false;
    }

    public override void Bind(IStringFormatter query, QueryPlan plan) {
      string maninsql = LeftOperand.Format(query, plan);
      // Both operands are formatted against the plan before the parenthesised comparison is
      // written.
      string valuesql = RightOperand.Format(query, plan);

      query.FormatAll("({0}<{1})", maninsql, valuesql);
    }
  }
}

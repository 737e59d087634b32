/*
 * Equality operator for attribute binding, shown as "Equals to". It turns a constraint control's
 * attribute and entered value into an EqualityFilter, and it refuses deletion when the attribute
 * path's last data kind is "set".
 */
namespace Zalvifen {
  using System;

  public class EqualsOperator : AttributeBinder {
    public EqualsOperator() { }

    public override bool CanDelete(IRowCollection attribute) {
      if(attribute.Last.DataKind == "set") return false;
      return true;
    }

    public override string AttributeName {
      get { return "79bea046-3231-4ac2-b9ae-7a2d1064ef97"; }
    }

    public override IFolderController ResolveTarget(BinaryConstraintControl control) {
      return new EqualityFilter((IRowCollection) control.Attribute, control.ValueEditor.Value);
    }

    public override string ToString() {
      return "Equals to";
    }
  }
}

using System;
using System.Data;

namespace Zalvifen {
	public class AttributePathExpression : IValueProvider {

		public AttributeDef attribute = null;
		public IValueProvider objectExpr = null;

		public AttributePathExpression(AttributeDef attribute, IValueProvider objectExpr) {
			this.attribute = attribute;
			this.objectExpr = objectExpr;
		}

		/// <summary>
		/// constructs a singel or double navigation query which, when called for a BO/BOset, returns the attrName/attrName2 value(s), navigation between if requested
		/// </summary>
		public AttributePathExpression(Entity entity, string attributeName, params string[] moreAttributeNames) {
			// Each extra name moves one step along a branch selector; the previous attribute
			// becomes the object expression of the next level.
			attribute = null;
			objectExpr = null;
			objectExpr = null;
			attribute = entity.Attributes[attributeName];
			for(int i = 0 ; i < moreAttributeNames.Length ; i++ ) {
				// A non-branch attribute cannot be navigated further, so the remaining names are
				// ignored and the attribute is read from the object reached so far.
				if(attribute is BranchSelector == false) return;
				objectExpr = new AttributePathExpression(attribute,objectExpr);
				BranchSelector tagged2Terminal = (BranchSelector) attribute;
				attribute = tagged2Terminal.ActiveKey.Attributes[moreAttributeNames[i]];
			}
		}

		public AttributePathExpression(ExpressionDefinition parameter) {
			attribute = null;objectExpr = null;
			attribute = MetadataStore.AttributeIndex[parameter.ObjectGuid];
			// One operand means the attribute is read from the object that operand evaluates to.
			if(parameter.Operands.Count == 1) objectExpr = new AttributePathExpression(parameter.Operands[0]);
		}

		public virtual string AttributeName { get {return attribute.DataKind;} }
		string IValueProvider.Label { get { return AttributeName; } }
		public AttributeDef Attribute { get { return attribute; }}
		public IValueProvider ObjectExpr { get { return objectExpr; } }
		public virtual object GetValue(DomainObject source) {
			// With no object expression the attribute is read from the source itself; otherwise
			// the expression must yield an EntityKey in the source's session.
			DomainObject objectToNavigateAttribute = this.objectExpr == null ? source: source.Session[(EntityKey) this.objectExpr.GetValue(source)];
			return objectToNavigateAttribute == null ? null : objectToNavigateAttribute.ReadMember(attribute);
		}
	}
}

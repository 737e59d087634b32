/*
 * Binds a "Contains" operator into constraint building. CanDelete accepts only string and memo
 * attribute collections. CanCopy accepts what the base accepts, or a binary term with an attribute
 * field on the left and a literal on the right. ResolveTarget builds a ContainsTerm from a
 * control's attribute and string value.
 */
using System;

namespace Zalvifen
{	
	public class ContainsOperator : AttributeBinder
	{
		public ContainsOperator() : base()
		{
		}

        /// <summary>
        /// Only the keys "string" and "memo" return true; any other key, such as "int", falls
        /// through to false.
        /// </summary>
        public override Boolean CanDelete(IRowCollection alpha)
		{
             switch (alpha.Key)
            {
            	case	"string":
                case "memo":
                    return true;
            	default:
            		break;
            }
            return false;
		}


		public override Boolean CanCopy(IFolderController wff)
		{
			if(base.CanCopy(wff) == true) return true;

			BinaryTerm term = wff as BinaryTerm;
			if(term == null) return false;

			EntityAttributeField xatt = term.Left as EntityAttributeField;
            AttributeValue2 lit = term.Right as AttributeValue2;

			return xatt != null && lit != null;
		}

		public override string AttributeName
        {
			// GUID for the Contains Infix Operator.
			get { return "1758f565-fea0-41c1-9a6c-cbe3d2bd9d09"; }
		}


		public override IFolderController ResolveTarget(BinaryConstraintControl predicateGistNode)
		{
			// The value is read with as string, so a non-string value reaches the term as null.
			return new ContainsTerm((IRowCollection)predicateGistNode.Attribute,
							  predicateGistNode.ValueEditor.Value as string);
		}


		public override string ToString()
		{
			return "Contains";
		}
	}

	
}

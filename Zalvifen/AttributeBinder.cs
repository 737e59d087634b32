/*
 * Base for operators that copy a constraint into a BinaryConstraintControl and build one back from
 * it. Resolve wraps the subclass's target in a CookieConstraint built with AttributeName, and
 * CanCopy accepts only cookies whose CookieValue equals that name.
 */
using System;

namespace Zalvifen
{
	public abstract class AttributeBinder : IFolderOperations
	{
		public abstract string AttributeName { get; }
		public abstract bool CanDelete(IRowCollection attributes);
		public abstract IFolderController ResolveTarget(BinaryConstraintControl control);

		protected AttributeBinder()
		{
		}

		public virtual bool CanCopy(IFolderController constraint)
		{
			CookieConstraint cookie = constraint as CookieConstraint;
			return ((cookie) != (null)) && ((cookie.CookieValue) == (AttributeName));
		}

		public virtual void CopyTo(BinaryConstraintControl control, IFolderController constraint)
		{
			CookieConstraint cookie = constraint as CookieConstraint;
			// A cookie is unwrapped to its inner term, and any other constraint is tried as a
			// BinaryTerm directly.
			BinaryTerm term = (((cookie) != (null)) ? ((cookie.InnerConstraint) as BinaryTerm) : ((constraint) as BinaryTerm));
			if ((term) == (null))
				return;
			EntityAttributeField field = term.Left as EntityAttributeField;
			AttributeValue2 value = term.Right as AttributeValue2;
			// The term needs an attribute field on the left and an attribute value on the right;
			// otherwise the control is left untouched.
			if (((field) == (null)) || ((value) == (null)))
				return;
			control.Attribute = field.Attribute.First;
			control.SelectedOperator = this;
			control.ValueEditor.ShowAttributeEditor(field.Attribute, value.Value);
		}

		public virtual void MoveTo(BinaryConstraintControl control, IRowCollection attributes)
		{
			control.ValueEditor.ShowAttributeEditor(attributes, null);
		}

		public virtual IFolderController Resolve(BinaryConstraintControl control)
		{
			return new CookieConstraint(ResolveTarget(control), AttributeName);
		}
	}

}

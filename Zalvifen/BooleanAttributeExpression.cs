/*
 * Reports whether a domain object has been modified, and declares its result type as boolean. With
 * no inner expression, the object passed in is checked. Otherwise the inner expression's value is
 * used as an entity key into that object's session, and the object found there is checked.
 */
namespace Zalvifen
{
    using System.Windows.Forms;
    using System.ComponentModel.Design;

    public class BooleanAttributeExpression : FilterBase
    {
        public BooleanAttributeExpression(Entity entity, IValueProvider expr)
            : base(entity, expr)
        {
        }
        public BooleanAttributeExpression(Entity entity, params string[] attributeNames)
            : base(entity, attributeNames)
        {
        }


        public BooleanAttributeExpression(ExpressionDefinition parameter)
            : base(parameter)
        {
        }

        public override string ResultType
        {
            get
            {
                return "boolean";
            }
        }

        public override object GetValue(DomainObject entity)
        {
            DomainObject ent = (Expression == null) ? entity : entity.Session[(EntityKey)Expression.GetValue(entity)];
            // If the session lookup finds nothing, the result is null rather than false.
            return (ent == null) ? null : (object)ent.IsModified;
        }
    }
}

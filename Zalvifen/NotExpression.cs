/*
 * Boolean expression that evaluates its operand against an object and yields whether the result is
 * null.
 */
namespace Zalvifen
{
	public class NotExpression : IValueProvider
	{	
		//-- fields ------
		public IValueProvider Operand = null;
		//---------------
		public NotExpression(IValueProvider expr)
		{
			Operand = expr;
		}
		//-- fields ------
		public string TypeName
		{
			get {
				return "boolean";
			}
		}
		string IValueProvider.Label { get { return TypeName; } }
        //---------------
        object IValueProvider.GetValue(DomainObject target)
        {
            // A non-null operand value, even false, gives false here.
            return IsNull(target);
        }
        public bool IsNull(DomainObject target)
        {
            return Operand.GetValue(target) == null;
        }
    }
}

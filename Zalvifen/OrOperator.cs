/*
 * Entity type whose only added behaviour is the type name "or".
 */
namespace Zalvifen
{
    public class OrOperator : EntityBase
    {
        public OrOperator()
        {
        }

        public override string TypeName
        {
            get { return "or"; }
        }
    }
}

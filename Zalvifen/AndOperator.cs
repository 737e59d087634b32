/*
 * Entity type whose only behaviour is to report the type name "and".
 */
namespace Zalvifen
{
    public class AndOperator
        : EntityBase
    {
        public AndOperator()
            : base()
        {
        }

        public override string TypeName
        {
            get { return "and"; }
        }
    }
}

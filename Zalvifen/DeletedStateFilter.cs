/*
 * Criterion named "isdeleted" that accepts an object when its argument resolves to an entity key
 * whose entry in the object's session is marked deleted. It needs no join and adds nothing when
 * bound to a query.
 */
using System.Xml;

namespace Zalvifen
{
    public class DeletedStateFilter : Criterion
    {
        public DeletedStateFilter(ITerm arg)
            : base(arg)
        {
        }

        public DeletedStateFilter(XmlReader xmlreader, MetadataStore cache)
            : base(xmlreader, cache)
        {
        }

        public override string KindName
        {
            get
            {
                return "isdeleted";
            }
        }

        public override bool CanOpen(DomainObject target)
        {
            EntityKey key = DataTypeUtil.ToEntityKey(Argument.GetValue(target));
            // A null key fails before the session lookup is made.
            return !EntityKey.AreEqual(key, null) && target.Session[key].IsDeleted;
        }

        public override bool RequiresJoin
        {
            get
            {
                return false;
            }
        }

        public override void Bind(IStringFormatter formatter, QueryPlan plan)
        {
        }
    }
}

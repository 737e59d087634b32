/*
 * Condition that is true when the entity referenced by its argument is marked modified in the
 * item's session. It is evaluated only in memory, and Bind writes nothing to the query.
 */
using System.Xml;

namespace Zalvifen
{
	public class IsModifiedCondition : Criterion
	{
		public IsModifiedCondition(ITerm arg) : base(arg) {}
		public IsModifiedCondition(XmlReader xmlreader, MetadataStore cache) : base(xmlreader, cache) {}

		public override string KindName
		{
			get
			{
				return "ismodified";
			}
		}
		public override bool CanOpen(DomainObject item)
		{
			EntityKey key  = DataTypeUtil.ToEntityKey(Argument.GetValue(item));

			// A null key gives false. Otherwise the key is looked up in item.Session and its
			// IsModified flag is returned.
			return (EntityKey.AreEqual(key, null)) ? false : item.Session[key].IsModified;
		}
		public override bool RequiresJoin
		{
			get{return false;}
		}
		/// <summary>
		/// Adds nothing to the formatted query text.
		/// </summary>
		public override void Bind(IStringFormatter formatter, QueryPlan plan)
		{}
	}
}

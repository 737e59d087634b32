using System.Xml;

namespace Zalvifen
{
	/// <summary>
	/// Operand that stands for the object being tested itself, as a lookup key.
	/// </summary>
	public class SelfLookup : Criterion2
	{
		public SelfLookup()
		{
		}

		/// <summary>
		/// The element carries no data beyond its type; the reader is moved past it.
		/// </summary>
		public SelfLookup(XmlReader xmlreader, MetadataStore cache)
		{
			xmlreader.Read();
		}

		public override string TypeName
		{
			get { return OperandFactory.SelfKind; }
		}

		public override string DisplayName
		{
			get { return "lookup"; }
		}

		public override object GetValue(DomainObject obj)
		{
			return DomainObject.GetId(obj);
		}

		/// <summary>
		/// The id column of the plan's root table.
		/// </summary>
		public override string Format(IStringFormatter formatter, QueryPlan plan)
		{
			return plan.ContextName + "." + formatter.Format(plan.Definition.IdAttributeName);
		}
	}
}

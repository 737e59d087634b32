using System.Xml;

namespace Zalvifen
{
	/// <summary>
	/// A conditional rule that evaluates the then part when the if part holds,
	/// otherwise the optional else part
	/// </summary>
	public class IfThenElseCondition : BaseRule
	{
		/// <summary>
		/// The IF ELEMENT NAME
		/// </summary>
		public const string IfKeyword = "if";
		/// <summary>
		/// The THEN ELEMENT NAME
		/// </summary>
		public const string ThenKeyword = "then";

		/// <summary>
		/// The ELSE ELEMENT NAME
		/// </summary>
		public const string ElseKeyword = "else";


		/// <summary>
		/// The if part expression
		/// </summary>
		public IFolderController IfPart;


		/// <summary>
		/// The then part expression
		/// </summary>
		public IFolderController ThenPart;

		/// <summary>
		/// The else value expression
		/// </summary>
		public IFolderController ElsePart;

		/// <summary>
		/// Initializes a new instance of the <see cref="IfThenElseCondition"/> class.
		/// </summary>
		/// <param name="ifPart">The if part.</param>
		/// <param name="thenPart">The then part.</param>
		internal IfThenElseCondition(IFolderController ifPart, IFolderController thenPart) {
			// A rule built here has no else part, so when the if part fails CanOpen returns true.
			IfPart = ifPart;
			ThenPart = thenPart;
			ElsePart = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IfThenElseCondition"/> class.
		/// </summary>
		/// <param name="xmlreader">The reader.</param>
		/// <param name="cache">The cache.</param>
		internal IfThenElseCondition(System.Xml.XmlReader xmlreader, MetadataStore cache) {
			// The reader has to be on the enclosing element. Read moves it to the first child, and
			// each CreateCriterion call is expected to leave the reader on the next sibling.
			xmlreader.Read();
			IfPart = CriterionFactory.CreateCriterion(xmlreader, cache);

			ThenPart = CriterionFactory.CreateCriterion(xmlreader, cache);

			// The else part is optional and is picked up only when the next element is named else.
			if (xmlreader.LocalName == ElseKeyword)
				ElsePart = CriterionFactory.CreateCriterion(xmlreader, cache);
			else
				ElsePart = null;
			// Moves past the closing tag of the enclosing element.
			xmlreader.Read();
		}


		/// <summary>
		/// Gets the name of the element.
		/// </summary>
		/// <value>The name of the element.</value>
		public override string TypeName {
			get { return IfKeyword; }
		}

		/// <summary>
		/// Writes the start element and all attributes including the derived type component
		/// </summary>
		/// <param name="writer">XmlWriter open and ready to accept</param>
		public override void WriteXmlBody(System.Xml.XmlWriter writer) {
			IfPart.WriteXml(writer, IfKeyword);
			ThenPart.WriteXml(writer, ThenKeyword);
			if (ElsePart != null)
				ElsePart.WriteXml(writer, ElseKeyword);
		}

		/// <summary>
		/// Evaluate this aggregation component as a runtime value
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool CanOpen(DomainObject context) {
			// When the if part fails and there is no else part, the rule lets the open go ahead.
			if (IfPart.CanOpen(context))
				return ThenPart.CanOpen(context);
			else
				if (ElsePart != null)
					return ElsePart.CanOpen(context);
				else
					return true;
		}

		/// <summary>
		/// Validates the aggregation component prior to runtime evaluation
		/// </summary>
		/// <param name="specification">The specification.</param>
		public override void Attach(QueryPlan specification) {
			IfPart.Attach(specification);
			ThenPart.Attach(specification);
			if (ElsePart != null)
				ElsePart.Attach(specification);
		}

	}
}

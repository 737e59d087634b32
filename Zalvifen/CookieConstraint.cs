/*
 * Pairs an inner IFolderController with a cookie string, and every IFolderController member
 * forwards straight to Inner. WriteXml writes an element typed "nop" that carries the cookie
 * attribute and nests Inner as a "constraint" element. The XmlReader constructor reads that shape
 * back in order: the cookie attribute, one step inward, the inner criterion built by
 * CriterionFactory, then one more step.
 */
using System.Collections.Generic;

using System.Xml;

namespace Zalvifen
{
	public class CookieConstraint : IXmlWritable, IFolderController
	{
		public const string CookieAttribute = "cookie";
		public const string ConstraintElement = "constraint";

		public IFolderController Inner;

		public string Cookie;

		public CookieConstraint(IFolderController constraint, string cookie)
		{
			Inner = constraint;
			Cookie = cookie;
		}

		public CookieConstraint(XmlReader xmlreader, MetadataStore cache) {
			// Must run before the first Read, while the reader is still on the element that holds
			// the cookie attribute.
			Cookie = xmlreader.GetAttribute(CookieAttribute);

			// Read <Name> tag.
			xmlreader.Read();

			// Read <constraint> tag.
			Inner = CriterionFactory.CreateCriterion(xmlreader, cache);

			// Read </Name> tag.
			xmlreader.Read();
		}

		bool IFolderController.CanOpen(DomainObject item) {
			return Inner.CanOpen(item);
		}

		void IFolderController.Attach(QueryPlan plan) {
			Inner.Attach(plan);
		}

		bool IFolderController.IsAllowed(DomainObject item) {
			return Inner.IsAllowed(item);
		}

		void IFolderController.LoadItems(List<IRowCollection> rows) {
			Inner.LoadItems(rows);
		}

		bool IFolderController.IsReady {
			get { return Inner.IsReady; }
		}

		void IFolderController.Bind(IStringFormatter formatter, QueryPlan plan) {
			Inner.Bind(formatter, plan);
		}

		public string TypeName
		{
			get {
				return "nop";
			}
		}

		public IFolderController InnerConstraint {
			get { return Inner; }
		}

		public string CookieValue {
			get { return Cookie; }
		}

		public void WriteXml(XmlWriter writer, string elementName) {
			writer.WriteStartElement(elementName);
			
			writer.WriteAttributeString("type", TypeName);
			writer.WriteAttributeString(CookieAttribute, CookieValue);

			Inner.WriteXml(writer, ConstraintElement);

			writer.WriteEndElement();
		}
	}
}

/*
 * Wraps an XML string in a text reader that resolves no external resources, drops whitespace nodes
 * and starts positioned on the first content node.
 */
using System.IO;
using System.Xml;

namespace Zalvifen
{
	public class XmlStringReader
	{
		public XmlTextReader Reader = null;

		public XmlStringReader (string xml)
		{
			Reader = new XmlTextReader (new StringReader (xml));
			Reader.XmlResolver = null;
			Reader.WhitespaceHandling = WhitespaceHandling.None;
			Reader.MoveToContent ();
		}

		public static XmlReader ToXmlReader (XmlStringReader reader)
		{
			return reader.Reader;
		}
	}
}

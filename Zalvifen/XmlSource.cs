/*
 * Opens a stream as an XmlTextReader with external resolution turned off and whitespace nodes
 * dropped, then moves it to the first content node; ToXmlReader returns that reader.
 */
using System.Xml.Schema;
using System.Xml;
using System.IO;


namespace Zalvifen
{
	/// <summary>
	/// Summary description for XmlSource.
	/// </summary>
	public class XmlSource
	{
		public XmlSource( Stream stream )
		{
			// Everything after this depends on reader being set here; the resolver and whitespace
			// settings are applied before the first read.
			reader = new XmlTextReader( stream );;
			reader.XmlResolver = null;
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();
		}

		public XmlTextReader reader = null;
		public static XmlReader ToXmlReader(XmlSource source)
		{
			return source.reader;
		}
	}
}

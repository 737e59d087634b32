/*
 * Parses XML text and binds the root element's namespace to the prefix xsdoc. XPath given to
 * SelectNode and SelectNodes must therefore write elements as xsdoc:name, e.g. xsdoc:element, and
 * is evaluated from the root element.
 */
using System.Xml;

namespace Zalvifen
{
    public class XsdDocument
    {
        public XmlDocument Document = null;
        public XmlNamespaceManager Manager = null;

        public XsdDocument(string xml)
        {
            Document = new XmlDocument();
            // A null resolver stops loading from fetching external resources such as DTDs.
            Document.XmlResolver = null;
            Document.LoadXml(xml);

            Manager = new XmlNamespaceManager(Document.NameTable);
            Manager.AddNamespace(NamespacePrefix, Document.DocumentElement.NamespaceURI);
        }

        public static string NamespacePrefix
        {
            get
            {
                return "xsdoc";
            }
        }

        public XmlNode SelectNode(string xpath)
        {
            return Document.DocumentElement.SelectSingleNode(xpath, Manager);
        }

        public XmlNodeList SelectNodes(string xpath)
        {
            return Document.DocumentElement.SelectNodes(xpath, Manager);
        }

        public XmlNamespaceManager NamespaceManager
        {
            get
            {
                return Manager;
            }
        }
    }
}

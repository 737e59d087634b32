/*
 * Loads XML from a file and binds the root element's namespace to the prefix xsdoc. XPath passed
 * to SelectNode and SelectNodes must therefore qualify elements, e.g. xsdoc:element, and is
 * evaluated from the root element.
 */
using System.Xml;

namespace Zalvifen
{
    public class XsdFileDocument
    {
        public XmlDocument Document = null;
        public XmlNamespaceManager Manager = null;

        public XsdFileDocument(string xmlfile)
        {
            Document = new XmlDocument();
            // With no resolver, external resources such as DTDs are not fetched while loading.
            Document.XmlResolver = null;
            Document.Load(xmlfile);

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

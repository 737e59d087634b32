/*
 * Looks up GUID ids for models, entities, attributes, enum values and relations in a shared static
 * XML model document by XPath. Setting Document maps the xm prefix to the root element's
 * namespace, so every query uses that prefix. Document must be set before any lookup; otherwise
 * each lookup returns a new random Guid.
 */
namespace Zalvifen {
  using System;
  using System.Xml;
  
  public class ParameterTypeException: FormattedException3 {
    public ParameterTypeException(string parameterType): base(parameterType) { }
  }

  public class XmlModelLookup {
    public const string NamespacePrefix = "xm";
    
    public static XmlDocument document;
    public static XmlNamespaceManager namespaceManager;
    
    public static XmlDocument Document {
      get { return document; }
      set { 
        document = value;
        namespaceManager = new XmlNamespaceManager(document.NameTable);
        namespaceManager.AddNamespace(NamespacePrefix, document.DocumentElement.NamespaceURI);
      }
    }
    
    /// <summary>
    /// A missing document or an unmatched node gives a new random Guid, so two such calls won't
    /// match each other. A matched value that isn't a Guid makes the Guid constructor throw a
    /// FormatException.
    /// </summary>
    public static Guid SelectGuid(string xpath) {
      if(document == null) return Guid.NewGuid();
      XmlNode node =
        document.DocumentElement.SelectSingleNode(xpath, namespaceManager);
      if(node == null) return Guid.NewGuid();
      return new Guid(node.Value);
    }

    public static Guid GetModelId(string modelName) {
      string xpath = string.Format("/{0}:model/@id", NamespacePrefix);
      return SelectGuid(xpath);
    }    

    public static Guid GetEntityId(string entityName) {
      string xpath = string.Format(
        "/{0}:model/{0}:entities/{0}:entity[{0}:entityname='{1}']/@id", 
        NamespacePrefix, entityName);
      return SelectGuid(xpath);
    }

    public static Guid GetAttributeId(string entityName, string attributeName) {
      string xpath = string.Format(
        "/{0}:model/{0}:entities/{0}:entity[{0}:entityname='{1}']/" + 
          "{0}:attributes/{0}:attribute[{0}:attributename='{2}']/@id", 
        NamespacePrefix, entityName, attributeName);
      return SelectGuid(xpath);
    }

    /// <summary>
    /// Each step narrows by name: first the entity, then its attribute, then the enum under that
    /// attribute.
    /// </summary>
    public static Guid GetEnumId(string entityName, string attributeName, 
        string enumName) {
      string xpath = string.Format(
        "/{0}:model/{0}:entities/{0}:entity[{0}:entityname='{1}']/" + 
          "{0}:attributes/{0}:attribute[{0}:attributename='{2}']/" + 
          "{0}:enums/{0}:enum[{0}:enumname='{3}']/@id", 
        NamespacePrefix, entityName, attributeName, enumName);
      return SelectGuid(xpath);
    }

    public static Guid GetRelationId(string relationName) {
      string xpath = string.Format(
        "/{0}:model/{0}:relations/{0}:relation[{0}:relationname='{1}']/@id", 
        NamespacePrefix, relationName);
      return SelectGuid(xpath);
    }
  }
}

/*
 * Static helpers that create XML readers and writers and read typed values from an XmlNode, either
 * by XPath through SelectSingleNode or by attribute name. The plain getters throw when the node or
 * attribute is missing or its text does not parse; each OrDefault variant wraps the same read in a
 * catch-all and returns the supplied default instead. Booleans are stored as integers, where any
 * nonzero value means true.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;

namespace Zalvifen
{
	public class XmlHelper
	{
		public const string SchemaNamespace = "http://schema.example/2007/schema/";
		public const string EmptyNamespace = "";

		public XmlHelper()
		{
		}

        /// <summary>
        ///  创建一个写入控制台输出的XmlTextWriter
        /// </summary>
        public static XmlTextWriter CreateConsoleWriter()
        {
            // Output is ASCII-encoded and indented with one tab per level.
            XmlTextWriter x = new XmlTextWriter(Console.OpenStandardOutput(), System.Text.Encoding.ASCII);
            x.Formatting = Formatting.Indented;
            x.Indentation = 1;
            x.IndentChar = '\t';
            return x;
        }

        /// <summary>
        /// 将Xml文档转换成string
        /// </summary>
        public static string SerializeToString(IXmlWritable item, string elementName)
        {
            StringXmlWriter sw = new StringXmlWriter();
            item.WriteXml(sw, elementName);
            return sw.ToString();
        }

        /// <summary>
        /// 将xmldoc转换成xmlreader
        /// </summary>
        public static XmlReader CreateNodeReader(XmlNode node)
        {
            XmlReader x = new XmlNodeReader(node);
            // MoveToContent skips a declaration, comments, processing instructions and whitespace,
            // so the reader starts on the first content node, normally the root element.
            x.MoveToContent();
            return x;
        }

        /// <summary>
        /// 将textreader转化成xmlreader
        /// </summary>
        public static XmlReader CreateTextReader(TextReader textReader)
        {
            XmlTextReader xmlTR = new XmlTextReader(textReader);
            // Whitespace-only nodes are dropped so reads land on elements and text.
            xmlTR.WhitespaceHandling = WhitespaceHandling.None;
            xmlTR.MoveToContent();
            return xmlTR;
        }

        /// <summary>
        /// 忽略空元素，跳入内容
        /// </summary>
        public static bool AdvanceToChild(XmlReader reader)
        {
            // A self-closing element returns false without reading. Otherwise one node is read:
            // positioned on a at depth 0 in <a><b/></a>, the next node is b at depth 1 and the
            // result is true; in <a></a> it is the end tag at depth 0 and the result is false,
            // with the reader left on that end tag.
            if (reader.IsEmptyElement)
            {
                return false;
            }
            int depth = reader.Depth;
            reader.Read();
            if (reader.EOF || reader.Depth <= depth)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 构造含前缀命名空间的名字
        /// </summary>
        public static string QualifyName(XmlNode node, string name)
        {
            // Example: a node with prefix "x" and name "id" gives "x:id"; with no prefix it gives
            // "id".
            if (node.Prefix == "")
            {
                return name;
            }
            else
            {
                return node.Prefix + ":" + name;
            }
        }

        /// <summary>
        ///  使用路径读取一个xmlnode
        /// </summary>
        public static XmlNode SelectNode(XmlNode node, string path)
        {
            return node.SelectSingleNode(path);
        }

        /// <summary>
        /// 使用路径读取一个Xmlnodelist
        /// </summary>
        public static XmlNodeList SelectNodes(XmlNode node, string path)
        {
            return node.SelectNodes(path);
        }

        /// <summary>
        /// 使用路径读取创建一个对象
        /// 读取结构如下：
        ///   <property name="SourceUrl">http://1/1/2</property>
        /// </summary>
        public static object GetTypedValue(XmlNode node, string path, string dataType)
        {
            XmlNode x = node.SelectSingleNode(path);
            // A missing node yields null rather than an exception, while text that does not parse
            // for the requested type still throws.
            if (x == null)
            {
                return null;
            }
            switch (dataType)
            {
                case "string":
                    return x.InnerText;
                case "integer":
                    return Int32.Parse(x.InnerText);
                case "decimal":
                    return Double.Parse(x.InnerText);
                case "guid":
                    return new Guid(x.InnerText);
            }
            // Any dataType other than the four listed reaches this throw.
            throw new FormattedException3("Undefined datatype");
        }

        /// <summary>
        /// 读取指定指定标签字段
        /// </summary>
        public static string GetInnerText(XmlNode node, string path)
        {
            XmlNode x = node.SelectSingleNode(path);
            // A path matching nothing leaves x null, so this line throws instead of returning a
            // value.
            return x.InnerText;
        }

        public static string GetInnerTextNs(XmlNode node, string path, XmlNamespaceManager namespaceManager)
        {
            // Prefixes in path are resolved through namespaceManager; a path matching nothing
            // throws.
            return node.SelectSingleNode(path, namespaceManager).InnerText;
        }

        /// <summary>
        /// 读取指定指定标签字段
        /// </summary>
        public static string GetInnerTextOrDefault(XmlNode node, string path, string defaultValue)
        {
            try
            {
                // Catches any exception, so a missing node and malformed input both produce
                // defaultValue.
                return node.SelectSingleNode(path).InnerText;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 读取指定指定标签类型为整型的字段
        /// </summary>
        public static int GetInt(XmlNode node, string path)
        {
            return Int32.Parse(node.SelectSingleNode(path).InnerText);
        }

        /// <summary>
        /// 读取指定整型的字段
        /// </summary>
        public static int GetIntOrDefault(XmlNode node, string path, int defaultValue)
        {
            try
            {
                // Returns defaultValue for a missing node, non-numeric text or a value out of
                // Int32 range.
                return Int32.Parse(node.SelectSingleNode(path).InnerText);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 读取以guid显示的指定字段
        /// </summary>
        public static Guid GetGuid(XmlNode node, string path)
        {
            return new Guid(node.SelectSingleNode(path).InnerText);
        }

        public static Guid GetGuidNs(XmlNode node, string path, XmlNamespaceManager namespaceManager)
        {
            // Throws if the namespaced path matches nothing or the text is not in a GUID format.
            return new Guid(node.SelectSingleNode(path, namespaceManager).InnerText);
        }

        /// <summary>
        /// 读取以guid显示的指定字段
        /// </summary>
        public static Guid GetGuidOrDefault(XmlNode node, string path, Guid defaultValue)
        {
            try
            {
                return new Guid(node.SelectSingleNode(path).InnerText);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 读取一个bool类型的标签字段
        /// </summary>
        public static bool GetBool(XmlNode node, string path)
        {
            // Example: "1" or "-3" gives true, "0" false, and "true" throws a FormatException
            // because it is not an integer.
            return (Int32.Parse(node.SelectSingleNode(path).InnerText) != 0);
        }

        /// <summary>
        /// 读取一个bool类型的标签字段
        /// </summary>
        public static bool GetBoolOrDefault(XmlNode node, string path, bool defaultValue)
        {
            try
            {
                // Same parse as GetBool, but text such as "true" returns defaultValue here.
                return (Int32.Parse(node.SelectSingleNode(path).InnerText) != 0);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 读取一个指定属性的字段
        /// </summary>
        public static string GetAttribute(XmlNode node, string attributeName)
        {
            // GetNamedItem gives null for a missing attribute, so the read throws; nodes with null
            // Attributes throw as well.
            return node.Attributes.GetNamedItem(attributeName).InnerText;
        }

        /// <summary>
        /// 读取一个指定属性的字段
        /// </summary>
        public static string GetAttributeOrDefault(XmlNode node, string attributeName, string defaultValue)
        {
            // The bare catch turns every failure of GetAttribute, including a missing attribute,
            // into defaultValue.
            try
            {
                return XmlHelper.GetAttribute(node, attributeName);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 读取一个指定属性的字段
        /// </summary>
        public static bool GetAttributeBool(XmlNode node, string attributeName)
        {
            // Same integer rule as GetBool, read from an attribute.
            return Int32.Parse(node.Attributes.GetNamedItem(attributeName).InnerText) != 0;
        }

        /// <summary>
        /// 读取一个指定属性的字段
        /// </summary>
        public static int GetAttributeInt(XmlNode node, string attributeName)
        {
            return Int32.Parse(node.Attributes.GetNamedItem(attributeName).InnerText);
        }

        /// <summary>
        /// 读取一个指定属性的字段
        /// </summary>
        public static int GetAttributeIntOrDefault(XmlNode node, string attributeName, int defaultValue)
        {
            try
            {
                // A missing attribute or unparsable number returns defaultValue.
                return Zalvifen.XmlHelper.GetAttributeInt(node, attributeName);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 读取一个指定属性的字段
        /// </summary>
        public static Guid GetAttributeGuid(XmlNode node, string attributeName)
        {
            return new Guid(node.Attributes.GetNamedItem(attributeName).InnerText);
        }

        /// <summary>
        /// 读取一个指定属性的字段
        /// </summary>
        public static Guid GetAttributeGuidOrDefault(XmlNode node, string attributeName, Guid defaultValue)
        {
            try
            {
                return Zalvifen.XmlHelper.GetAttributeGuid(node, attributeName);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}

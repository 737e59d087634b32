/*
 * Abstract filter node that holds two ITerm operands and a data-type name. It is built either from
 * values or from XML, and it is written back to XML in the same shape: an element with type and
 * datatype attributes and arg1 and arg2 children. Subclasses supply OperatorName, Bind, and the
 * per-record test CanOpen that IsAllowed forwards to. Attach and LoadItems pass their argument to
 * the left operand first, then the right. Equality and hashing read both operands, so both are
 * expected to be non-null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
namespace Zalvifen {
    public abstract class BinaryTerm : IXmlWritable, IFolderController {
      public const string DATATYPE_ATTRIBUTE = "datatype";
      public const string ARG1_NODE = "arg1";
      public const string ARG2_NODE = "arg2";
      public ITerm arg1;
      public ITerm arg2;
      public abstract string OperatorName { get; }
      public abstract bool CanOpen(DomainObject record);
      public abstract void Bind(IStringFormatter formatter, QueryPlan plan);
      public string DataTypeName = null;
      ///<summary>Instantiate a new filter node using simple values.</summary>
      public BinaryTerm(string dataType, ITerm arg1, ITerm arg2) {
        this.DataTypeName = dataType; this.arg1 = arg1; this.arg2 = arg2;
      }
      ///<summary>Instantiate a new filter node from an XML stream.</summary>
      public BinaryTerm(XmlReader xmlreader, MetadataStore cache) {
        // The reader must sit on this term's start element; the first Read steps to its first
        // child, which the assert requires to be arg1.
        DataTypeName = xmlreader.GetAttribute(DATATYPE_ATTRIBUTE);
        xmlreader.Read();
        DebugAssert.AssertTrue(xmlreader.LocalName == ARG1_NODE);
        arg1 = OperandFactory.Create(xmlreader,cache);
        // OperandFactory.Create must leave the reader on the node after the operand it parsed,
        // which has to be the arg2 element.
        DebugAssert.AssertTrue(xmlreader.LocalName == ARG2_NODE);
        arg2 = OperandFactory.Create(xmlreader, cache);
        // WriteXml closes the element right after arg2, so this Read moves the reader past this
        // term's end tag.
        xmlreader.Read();
      }
      #region Properties
      public string DataType { get { return DataTypeName; } }
      public ITerm LeftOperand { get { return arg1; } }
      public ITerm RightOperand { get { return arg2; } }
      public ITerm Left { get { return LeftOperand; } }
      public ITerm Right { get { return RightOperand; } }
      #endregion
      #region methods
      public virtual void Attach(QueryPlan plan) {
        arg1.Remove(plan);
        arg2.Remove(plan);
      }
      public virtual bool IsAllowed(DomainObject record) {
        return CanOpen(record);
      }
      public virtual void LoadItems(List<IRowCollection> items) {
        arg1.CollectAttributes(items);
        arg2.CollectAttributes(items);
      }
      public virtual bool HasOperands {
        // Both sides must report hasValue; IsReady exposes this only through an IFolderController
        // reference.
        get { return LeftOperand.hasValue && RightOperand.hasValue; }
      }
      bool IFolderController.IsReady { get { return HasOperands; } }

      #endregion
      #region IXmlWritable implementation
      public void WriteXml(XmlWriter writer, string tagName) {
        writer.WriteStartElement(tagName);
        writer.WriteAttributeString("type", OperatorName);
        writer.WriteAttributeString(DATATYPE_ATTRIBUTE, DataType);
        arg1.WriteXml(writer, ARG1_NODE);
        arg2.WriteXml(writer, ARG2_NODE);
        writer.WriteEndElement();
      }
      #endregion
      #region General Methods
      public override bool Equals(object obj) {
        BinaryTerm cf = obj as BinaryTerm;
        if (cf == null) return false;
        else return cf.OperatorName == OperatorName && cf.DataType == DataType
            && cf.LeftOperand.Equals(LeftOperand) && cf.RightOperand.Equals(RightOperand);
      }
      public override int GetHashCode() {
        // DataType is left out, which still gives equal terms equal hashes; swapping the two
        // operands yields the same hash.
        return OperatorName.GetHashCode() ^ LeftOperand.GetHashCode() ^ RightOperand.GetHashCode();
      }
      #endregion
    }
}

/*
 * Abstract base for a query condition that wraps one operand term. Subclasses supply KindName,
 * CanOpen and Bind. The base writes an element carrying a type attribute and a nested arg element,
 * and the XmlReader constructor reads that same shape back. Equality and hashing both depend on
 * kind name plus operand.
 */
namespace Zalvifen
{
	using System;
	using System.Web;
	using System.IO;
	using System.Xml;
	using System.Collections.Generic;

	public abstract class Criterion:IXmlWritable,IFolderController
	{
		public const string ArgElementName = "arg";
		
		abstract public string KindName{get;}

		public ITerm Argument;

		public Criterion(ITerm arg)
		{
			this.Argument = arg;
		}
		
		public abstract bool CanOpen(DomainObject item);
		public abstract void Bind(IStringFormatter formatter, QueryPlan plan);

		
		public Criterion(XmlReader xmlreader, MetadataStore cache)
		{
			// The first Read moves onto the arg child, which the assert checks; the Read after the
			// operand is parsed moves past it.
			xmlreader.Read();
			DebugAssert.AssertTrue(xmlreader.LocalName == ArgElementName);
			this.Argument = OperandFactory.Create(xmlreader, cache);
			xmlreader.Read();
		}
		public ITerm Operand
		{
			get
			{
				return this.Argument; 
			}
		}


		public virtual void Attach(QueryPlan plan)
		{
			Argument.Remove(plan);
		}

		public virtual bool IsAllowed(DomainObject item)
		{
			return CanOpen(item);
		}
			
		public virtual void LoadItems(System.Collections.Generic.List<IRowCollection> rows)
		{
			Argument.CollectAttributes(rows);
		}

		public virtual  bool RequiresJoin
		{
			get
			{
				return (Operand.hasValue);
			}
		}

		/// <summary>
		/// Folder readiness follows RequiresJoin, which is true when the operand has a value.
		/// </summary>
		bool IFolderController.IsReady { get { return RequiresJoin; } }

		
	
		
		public void WriteXml(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			writer.WriteAttributeString("type", KindName);
			Argument.WriteXml(writer, ArgElementName);
			writer.WriteEndElement();
		}
		public override bool Equals(object obj)
		{
			Criterion other = obj as Criterion;
			if (other == null)
				return false;
			return (other.KindName == this.KindName)
						&& (other.Operand.Equals(this.Operand));
		
		}

		public override int GetHashCode()
		{
			// Hashes the same two fields that Equals compares, so equal criteria get equal hashes.
			return (KindName.GetHashCode()^Operand.GetHashCode());
		}
	}
}

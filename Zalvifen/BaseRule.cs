using System.Collections.Generic;
using System.Xml;

namespace Zalvifen
{
	/// <summary>
	/// 信息格式检查逻辑接口，如邮件接收检查接口
	/// </summary>
	public abstract class BaseRule:IXmlWritable ,IFolderController
	{
        /// <summary>
        /// Rule base class. IsAllowed defaults to CanOpen. Bind adds nothing to SQL unless
        /// overridden.
        /// </summary>
        public abstract bool CanOpen(DomainObject item);
		
		public abstract string TypeName{ get;}

		public virtual void Attach(QueryPlan plan){}

		public virtual void LoadItems(List<IRowCollection> rows){}			
	
		public virtual bool IsAllowed(DomainObject item)
		{
			return CanOpen(item);
		}

		public virtual bool IsReadOnly
		{
			get{ return false; }
		}

		bool IFolderController.IsReady { get { return IsReadOnly; } }


		public virtual void Bind(IStringFormatter formatter, QueryPlan plan)
		{
		}
		
		public virtual void WriteXmlBody(XmlWriter writer)
		{
		}

		/// <summary>
		/// Writes &lt;elementName type="TypeName"&gt;, then the body. Subclasses extend only
		/// WriteXmlBody.
		/// </summary>
		public virtual void WriteXml(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			writer.WriteAttributeString("type", TypeName);
			WriteXmlBody(writer);
			writer.WriteEndElement();
		}
	}
}

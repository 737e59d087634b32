/*
 * Writes a workspace's objects as XML under a root element named after the model, recording each
 * object's id and state. It turns the base writer's WriteDeleted on and IncludeHidden off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Zalvifen
{
	public class XmlObjectWriter : XmlEntityWriter
	{
		public XmlObjectWriter()
			: this(new StringXmlWriter())
		{
		}

		public XmlObjectWriter(XmlWriter xmlWriter)
			: base(xmlWriter)
		{
			WriteDeleted = true;
			IncludeHidden = false;
		}

		public override void WriteId(DomainObject item)
		{
			// The id is a braced GUID, as the B format gives, and the state is the enum's integer
			// value.
			Writer.WriteAttributeString("id", item.Uuid.ToString("B"));
			Writer.WriteAttributeString("state", ((int)item.State).ToString());
		}

		public void WriteWorkspace(ModelWorkspace workspace)
		{
			Writer.WriteStartElement("", workspace.Model.Name, "http://pim.example/2007/schema/");
			List<DomainObject> items = new List<DomainObject>();
			// Items are copied to a list first, so the writing loop iterates a fixed set.
			foreach (DomainObject item in (IEnumerable)workspace)
			{
				items.Add(item);
			}
			foreach (DomainObject item in items)
			{
				if (!item.IsPending && !item.IsLoaded && !item.IsDisposed)
				{
					WriteEntity(item, new QueryNode(item.Schema, 3));
				}
			}
			Writer.WriteEndElement();
			Writer.Flush();
		}
	}
}

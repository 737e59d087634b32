using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Zalvifen
{
	/// <summary>
	/// The conditions of a query or saved filter, written as one element holding a "constraint"
	/// child per condition.
	/// </summary>
	public class ConstraintList : IEnumerable<IFolderController>
	{
		public const string ConstraintElement = "constraint";

		public List<IFolderController> Items = new List<IFolderController>();

		public ConstraintList()
		{
		}

		/// <summary>
		/// Reads each child element as a constraint, then moves past the closing element so the
		/// caller continues with the next sibling.
		/// </summary>
		public ConstraintList(XmlReader reader, MetadataStore cache)
		{
			if (XmlHelper.AdvanceToChild(reader))
			{
				int depth = reader.Depth;
				while (!reader.EOF && reader.Depth >= depth)
				{
					if (reader.NodeType != XmlNodeType.Element)
					{
						reader.Skip();
						continue;
					}
					Items.Add(CriterionFactory.CreateCriterion(reader, cache));
				}
			}
			reader.Read();
		}

		public int Count
		{
			get { return Items.Count; }
		}

		public void Add(IFolderController constraint)
		{
			if (constraint != null)
				Items.Add(constraint);
		}

		public void AddRange(ConstraintList constraints)
		{
			Items.AddRange(constraints.Items);
		}

		public void Clear()
		{
			Items.Clear();
		}

		public void WriteXml(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			foreach (IFolderController constraint in Items)
			{
				constraint.WriteXml(writer, ConstraintElement);
			}
			writer.WriteEndElement();
		}

		public IEnumerator<IFolderController> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Items.GetEnumerator();
		}
	}
}

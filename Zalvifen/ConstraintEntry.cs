/*
 * Reads a constraint reference from XML and identifies it by EntryId. ReadXml walks the element
 * nodes at or below the reader's starting depth and stores the constraint's id and the attribute's
 * id. The constraint's child content goes to a Constraint that Cache returns for that id and type.
 * Equality, hashing and ToString use only Id, so two entries with the same EntryId are equal
 * whatever their other fields hold.
 */
using System;
using System.Xml; 

namespace Zalvifen
{
	public class ConstraintEntry
	{
		// Common properties.
		public Guid ConstraintId = Guid.Empty;												// Constraint ID.
		public Guid AttributeId = Guid.Empty;												// Attribute ID.

		// Common data.
		public Guid EntryId = Guid.Empty;												// Item ID.
		public MetadataStore Cache = null;												// Item cache.

		// Currently is initialized directly in codes.
		[Marker]
		internal ConstraintEntry(Guid id, MetadataStore cache) {
			// Initialize data.
			EntryId = id;
			Cache = cache;
		}

		public Guid Id {
			get { return EntryId; }
		}

		public MetadataStore CacheRef {
			get { return Cache; }
		}

		// Go through the node strcture and copy data.
		public void ReadXml(XmlReader reader) {
			int depth = reader.Depth;
			// The loop ends at end of input or once the reader climbs above the depth it started
			// at.
			while (!reader.EOF && reader.Depth >= depth) {
				// Skip all the tags except constraint list.
				if (reader.NodeType != XmlNodeType.Element) {
					reader.Skip();
					continue;
				}

				switch (reader.LocalName) {
					case "constraint":
						ConstraintId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						string type = reader.GetAttribute("type");

						if (XmlHelper.AdvanceToChild(reader)) {
							// No Constraint is built unless the id is not Guid.Empty and a type
							// attribute is present.
							if (ConstraintId != Guid.Empty && type != null) {
								Constraint take = Cache.GetOrCreateConstraint(ConstraintId, type);
								take.ReadXml(reader);
							}
						}

						reader.Read();
						break;
					case "attribute":
						AttributeId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);

						reader.Skip();
						break;
					default: 
						reader.Skip();
						break;
				}
			}
		}
	
		// Operator '==' overloading.
		public static bool operator ==(ConstraintEntry left, ConstraintEntry right) {
			// Two nulls are equal through ReferenceEquals; a single null gives false before Id is
			// read.
			if (object.ReferenceEquals(left, right)) return true;
			if (!object.ReferenceEquals(left, null) && !object.ReferenceEquals(right, null)) return left.Id == right.Id;
			return false;
		}
		// Operator '!=' overloading.
		public static bool operator !=(ConstraintEntry left, ConstraintEntry right) {
			if (object.ReferenceEquals(left, right)) return false;
			if (!object.ReferenceEquals(left, null) && !object.ReferenceEquals(right, null)) return left.Id != right.Id;
			return true;
		}
		// Object overloading.
		public override string ToString() {
			return Id.ToString("B");
		}
		// Object overloading.
		public override bool Equals(Object obj) {
			return obj is ConstraintEntry && ((ConstraintEntry)obj).Id == Id;
		}
		// Object overloading.
		public override int GetHashCode() {
			return Id.GetHashCode();
		}
	}
}

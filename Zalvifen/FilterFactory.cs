using System.Windows.Forms;

namespace Zalvifen
{
	public class FilterFactory : OrderedHashCollection {
		internal FilterFactory()
		{
		}
		/// <summary>
		/// Creates the linked value kept for the specified attribute.
		/// </summary>
		/// <param name="key">The attribute</param>
		/// <returns>A new linked value</returns>
		public override IExtendedState CreateItem(object key)
		{
			return new LinkedValue((AttributeDef)key);
		}

		public IRecordBinding GetRelationship(AttributeDef attribute) {
			return (IRecordBinding)FindItem(attribute);
		}

		public bool Matches(AttributeDef attribute) {
			return ContainsKey(attribute);
		}

		public void Apply(AttributeDef attribute) {
			// Apply removes the attribute's entry rather than adding one.
			Remove(attribute);
		}

		public void Reset() {
			Clear();
		}
	}
    }

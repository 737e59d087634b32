/*
 * Stores values by key in an OrderedHashCollection whose entries are KeyedValue objects.
 * SetProperty goes through GetOrAdd, so setting a key that is not yet present first creates its
 * entry through CreateItem.
 */
namespace Zalvifen
{
	public class ValueAdapter : OrderedHashCollection
	{
		public ValueAdapter() {}

		public override IExtendedState CreateItem(object key) {
			return new KeyedValue(key);
		}

		public IValueHolder ConvertFrom(object key) {
			return base.FindItem(key);
		}

		public object ConvertTo(object key) {
			return base.GetValue(key);
		}

		public void SetProperty(object key, object value) {
			IExtendedState state = GetOrAdd(key);
			state.Value = value;
		}

		public bool HasValue(object key) {
			return base.ContainsKey(key);
		}

		public void Remove2(object key) {
			base.Remove(key);
		}

		public void Clear2() {
			base.Clear();
		}
	}
}

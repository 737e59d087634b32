/*
 * Mutable box for one object; the parameterless constructor makes it hold itself.
 */
namespace Zalvifen
{
	public sealed class ObjectHolder
	{
		public object Value;

		public ObjectHolder()
		{
			Value = this;
		}

		public ObjectHolder(object value)
		{
			Value = value;
		}

		public object Payload
		{
			get { return Value; }
			set { Value = value; }
		}
	}
}

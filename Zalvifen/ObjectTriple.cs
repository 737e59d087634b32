/*
 * A three-part key that requires non-null parts, compares each position with Equals and hashes by
 * combining the three hashes, so it can serve as a hash-table key.
 */
namespace Zalvifen
{
    using System;
    using System.Drawing.Design;
    using System.Windows.Forms;
	using System.Web;
    using System.Web.UI;

	public class ObjectTriple
	{
		public object FirstValue;
		public object SecondValue;
		public object ThirdValue;

		public ObjectTriple(object value1, object value2, object value3)
		{
			DebugAssert.AssertTrue(value1 != null && value2 != null && value3 != null);

			this.FirstValue = value1;
			this.SecondValue = value2;
			this.ThirdValue = value3;
		}
		
		public object First {get { return FirstValue;}}
		public object Second {get {return (SecondValue);}}
		public object Third {get{return (ThirdValue);}}
		public override int GetHashCode()
		{
			// XOR ignores position, so (a, b, c) and (b, a, c) hash alike; Equals still tells them
			// apart because it compares position by position.
			return (
				this.FirstValue.GetHashCode() ^
				this.SecondValue.GetHashCode() ^
				this.ThirdValue.GetHashCode()
				);
		}
		public override bool Equals(object obj)
		{
			ObjectTriple other = obj as ObjectTriple;
				if (other == null)
					return false;
			return (other.First.Equals(this.FirstValue) && other.Second.Equals(this.SecondValue) && other.Third.Equals(this.ThirdValue));
		}
	}
}
